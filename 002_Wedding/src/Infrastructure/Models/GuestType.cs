namespace Wedding.Infrastructure.Models
{
    public enum GuestType
    {
        Unknown,
        [Label("label_adult")]
        Adult,
        [Label("label_child")]
        Child,
        [Label("label_baby")]
        Baby
    }
}
