namespace Wedding.Infrastructure.Models
{
    public enum GenderType
    {
        Unknown,
        [Label("label_male")]
        Male,
        [Label("label_female")]
        Female,
        [Label("label_couple")]
        Couple
    }
}
