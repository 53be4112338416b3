namespace CS.Codes.Net
{
    /// <summary>
    /// One message: head_1 picks the process (module), head_2 the message within it.
    /// </summary>
    public class Package
    {
        public short head_1;
        public short head_2;
        public byte[] data;

        public Package(short head_1, short head_2)
        {
            this.head_1 = head_1;
            this.head_2 = head_2;
        }
    }
}
