/*
 * Creates one CfgBubleup on the first GetInstance call and returns that same instance afterwards.
 */
using CS.Codes.Net;
using CS.Codes.Model;
using CS.Codes.Util;


namespace CS.Codes.Config
{
    public class CfgBubleup:BaseCfg
    {
        private static CfgBubleup _inst;

        public static CfgBubleup GetInstance()
        {
            if (_inst == null)
            {
                _inst = new CfgBubleup();
            }
            return _inst;
        }
    }
}
