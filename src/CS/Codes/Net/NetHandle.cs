using System.Collections.Generic;

namespace CS.Codes.Net
{
    public class NetHandle
    {
        public LinkedList<IProcess> listProcess = new LinkedList<IProcess>();

        /// <summary>
        /// Gives a received package to the process of its head_1 and returns what that process
        /// returned; false when no process has that head_1.
        /// </summary>
        public bool Handle(Package p)
        {
            foreach (IProcess process in listProcess)
            {
                if (process.GetHead_1() == p.head_1)
                {
                    return process.Process(p);
                }
            }
            return false;
        }
    }
}
