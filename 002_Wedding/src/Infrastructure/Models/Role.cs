namespace Wedding.Infrastructure.Models
{
    /// <summary>
    /// Stored as the member name. The order matters: every role from Administrator on is an
    /// administrator.
    /// </summary>
    public enum Role
    {
        [Label("label_guest")]
        Guest,
        [Label("label_administrator")]
        Administrator,
        [Label("label_married")]
        Married
    }
}
