/*
 * Handles messages whose first header is 2; ENTER_ROLE shares the value 1 with AUTH_LOGIN, and the
 * first header tells them apart. Unknown second headers return false.
 */
using CS.Codes.Manager;
using CS.Codes.Net;
using UnityEngine;

namespace CS.Codes.Message
{
    class RoleProcess : IProcess
    {
        public const short ENTER_ROLE = 1;

        public short GetHead_1()
        {
            return 2;
        }

        public bool Process(Package p)
        {
            switch (p.head_2)
            {
                case ENTER_ROLE:
                    Debug.Log("收到消息：ENTER_ROLE");
                    break;
                default:
                    return false;
            }
            return true;
        }
    }
}
