namespace Wedding.Services
{
    public interface IApplicationSettings
    {
        string MachineId { get; set; }

        string LastPhone { get; set; }

        string LastPassword { get; set; }

        void ClearAllData();
    }
}
