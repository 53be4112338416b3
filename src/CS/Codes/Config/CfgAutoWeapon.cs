/*
 * Creates one CfgAutoWeapon on the first GetInstance call and returns that same instance on every
 * later call.
 */
using System;

using UnityEngine;

using CS.Codes.Net;
using CS.Codes.Model;
using CS.Codes.Util;

using Object = System.Object;


namespace CS.Codes.Config
{
    public class CfgAutoWeapon : BaseCfg
    {
        private static CfgAutoWeapon _inst;

        public static CfgAutoWeapon GetInstance()
        {
            if (_inst == null)
            {
                _inst = new CfgAutoWeapon();
            }
            return _inst;
        }
    }
}
