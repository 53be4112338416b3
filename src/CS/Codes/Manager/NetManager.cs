/*
 * Lazily builds the network client: a NetHandle is created, the auth and role message processors
 * are added to its process list in that order, and only then is the NetClient constructed with
 * that handle.
 */
using CS.Codes.Message;
using CS.Codes.Net;

namespace CS.Codes.Manager
{
    public class NetManager
    {
        static NetManager _inst;
        NetHandle handle;
        public NetClient client;
        public static NetManager GetInstance()
        {
            if (_inst == null)
            {
                _inst = new NetManager();
                _inst.handle = new NetHandle();
                _inst.InitProcess();
                _inst.client = new NetClient(_inst.handle);
            }
            return _inst;
        }

        void InitProcess()
        {
            handle.listProcess.AddLast(new AuthProcess());
            handle.listProcess.AddLast(new RoleProcess());
        }
    }
}
