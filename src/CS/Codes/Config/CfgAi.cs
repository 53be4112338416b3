/*
 * Creates one CfgAi on the first GetInstance call and returns that same instance afterwards.
 */
using UnityEngine;

using CS.Codes.Net;
using CS.Codes.Util;

namespace CS.Codes.Config
{
    public class CfgAi : BaseCfg
    {
        private static CfgAi _inst;

        public static CfgAi GetInstance()
        {
            if (_inst == null)
            {
                _inst = new CfgAi();
            }
            return _inst;
        }
    }
}
