/*
 * Creates one CfgAmmo on the first GetInstance call and returns it afterwards. Its Parse override
 * only passes the text to BaseCfg.Parse.
 */
using System;

using UnityEngine;

using CS.Codes.Net;
using CS.Codes.Model;
using CS.Codes.Util;

using Object = System.Object;


namespace CS.Codes.Config
{
    public class CfgAmmo : BaseCfg
    {
        private static CfgAmmo _inst;

        public static CfgAmmo GetInstance()
        {
            if (_inst == null)
            {
                _inst = new CfgAmmo();
            }
            return _inst;
        }

        /// <summary>
        /// Adds no parsing of its own; the result is whatever BaseCfg.Parse builds.
        /// </summary>
        protected override void Parse(string str)
        {
            base.Parse(str);
        }
    }
}
