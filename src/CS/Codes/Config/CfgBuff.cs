/*
 * Creates one CfgBuff on the first GetInstance call and returns it afterwards. Its Parse override
 * forwards to BaseCfg.Parse unchanged.
 */
using System;

using UnityEngine;

using CS.Codes.Net;
using CS.Codes.Model;
using CS.Codes.Util;
using CS.Codes.Buff;

using Object = System.Object;

namespace CS.Codes.Config
{
    /// <summary>
    /// 技能buff 配置
    /// </summary>
    public class CfgBuff : BaseCfg
    {
        private static CfgBuff _inst;

        public static CfgBuff GetInstance()
        {
            if (_inst == null)
            {
                _inst = new CfgBuff();
            }
            return _inst;
        }

        /// <summary>
        /// Adds nothing to parsing; all handling of the text happens in BaseCfg.Parse.
        /// </summary>
        protected override void Parse(string str)
        {
            base.Parse(str);
        }
    }
}
