/*
 * Builds and handles messages whose first header is 1. ReqAuthLogin packs the user and password
 * strings into a package and sends it through NetManager's client; Process answers incoming
 * packages by their second header.
 */
using CS.Codes.Manager;
using CS.Codes.Net;
using UnityEngine;

namespace CS.Codes.Message
{
    class AuthProcess : IProcess
    {
        static AuthProcess _inst;
        public const short AUTH_LOGIN = 1;
        public const short AUTH_REG = 2;
        public const short ROLE_LIST = 3;

        public static AuthProcess GetInstance()
        {
            if (_inst == null)
            {
                _inst = new AuthProcess();
            }
            return _inst;
        }

        public short GetHead_1()
        {
            return 1;
        }

        public void ReqAuthLogin(string u, string pw)
        {
            Package p = new Package(GetHead_1(), AUTH_LOGIN);
            // BytesAdapter is used statically, so it is cleared first to keep earlier writes out
            // of this package.
            BytesAdapter.Clear();
            BytesAdapter.WriteString(u);
            BytesAdapter.WriteString(pw);
            p.data = BytesAdapter.ResultBytes();
            NetManager.GetInstance().client.Send(p);
        }

        /// <summary>
        /// Returns true for a recognized second header (login, register, role list) and false for
        /// any other.
        /// </summary>
        public bool Process(Package p)
        {
            switch (p.head_2)
            {
                case AUTH_LOGIN:
                    Debug.Log("收到消息：AUTH_LOGIN");   
                    break;
                case AUTH_REG:
                    Debug.Log("收到消息：AUTH_REG");
                    break;
                case ROLE_LIST:
                    Debug.Log("收到消息：ROLE_LIST");
                    break;
                default:
                    return false;
            }
            return true;
        }
    }
}
