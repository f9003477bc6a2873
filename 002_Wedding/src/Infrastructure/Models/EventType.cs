namespace Wedding.Infrastructure.Models
{
    public enum EventType
    {
        Unknown
    }
}
