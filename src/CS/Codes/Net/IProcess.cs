namespace CS.Codes.Net
{
    /// <summary>
    /// Handles the received packages of one head_1; Process returns false for a head_2 it does not know.
    /// </summary>
    public interface IProcess
    {
        short GetHead_1();
        bool Process(Package p);
    }
}
