namespace Wedding.Infrastructure.Models
{
    /// <summary>
    /// The family a guest or a table belongs to.
    /// </summary>
    public enum SideType
    {
        Unknown,
        [Label("label_pellavan")]
        Pellavan,
        [Label("label_galrofen")]
        Galrofen
    }
}
