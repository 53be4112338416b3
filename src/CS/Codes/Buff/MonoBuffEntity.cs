/*
 * Holds one actor's buff list. AddBuff keeps at most one buff per type by refreshing an existing
 * one, and DoBuff, called per tick, first drops ended buffs and then runs each remaining buff's Do
 * with the list's highest priority. AddBuffEffect and RemoveBuffEffect are empty hooks for
 * subclasses. Nothing here calls a buff's Start, so the caller must do that.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using CS.Codes.Util;
using CS.Codes.Bean.Ammo;
using CS.Codes.Actor;
using CS.Codes.Model;
using CS.Codes.Manager;
using CS.Codes.Config;
using CS.Codes.Scene;

namespace CS.Codes.Buff
{
    public class MonoBuffEntity : MonoBehaviour
    {
        public List<BaseBuff> listBuff = new List<BaseBuff>();



        /// <summary>
        /// 添加buff，如果之前存在，则刷新结束时间
        /// </summary>
        public virtual void AddBuff(BaseBuff buff)
        {

            for (int i = 0; i < listBuff.Count; i++)
            {
                // For a duplicate type, only the existing buff's startTime is refreshed and the
                // new buff is not stored; the effect hook still receives the new instance.
                if (buff.type == listBuff[i].type)
                {
                    listBuff[i].startTime = Time.time;
                    AddBuffEffect(buff);
                    return;
                }
            }
            // A new type gets its effect hook first and is then appended.
            AddBuffEffect(buff);
            listBuff.Add(buff);
        }

        public virtual void AddBuffEffect(BaseBuff buff)
        {

        }

        public virtual void RemoveBuffEffect(BaseBuff buff)
        {

        }

        /// <summary>
        /// Returns the first buff of the type, or null when none exists.
        /// </summary>
        public BaseBuff GetBuff(BaseBuff.BuffType type)
        {
            foreach (BaseBuff buff in listBuff)
            {
                if (buff.type == type)
                    return buff;
            }
            return null;
        }

        /// <summary>
        /// Removes the buff without calling End or RemoveBuffEffect.
        /// </summary>
        public void DelBuff(BaseBuff buff)
        {
            Debug.Log("del buff:" + buff.type + ",priority:" + buff.priority);
            listBuff.Remove(buff);

        }

        /// <summary>
        /// InterruptEnd runs on each buff before the list is emptied; RemoveBuffEffect is not
        /// called here.
        /// </summary>
        public void ClearBuff()
        {
            foreach (BaseBuff buff in listBuff)
            {
                buff.InterruptEnd();
            }
            listBuff.Clear();
        }

        /// <summary>
        /// 得到buff中最大优先级
        /// </summary>
        /// <returns></returns>
        public int GetMaxPriority()
        {
            // Starting at 0 means an empty list, or one with only negative priorities, yields 0.
            int maxLevel = 0;
            foreach (BaseBuff buff in listBuff)
            {
                if (buff.priority > maxLevel)
                {
                    maxLevel = buff.priority;
                }
            }
            return maxLevel;
        }

        public void DoBuff()
        {
            // i holds the count and shrinks with each removal while j steps back, so no entry is
            // skipped. For [A ended, B], A is removed at j 0, j returns to 0, i becomes 1, and B
            // is checked next.
            for (int i = listBuff.Count, j = 0; j < i; j++)
            {
                BaseBuff buff = listBuff[j];
                if (buff.isEnd)
                {
                    Debug.Log("end buff:" + buff.type + ",priority:" + buff.priority);
                    RemoveBuffEffect(listBuff[j]);
                    listBuff.RemoveAt(j);
                    j--;
                    i--;
                }
            }

            // Computed after removal so ended buffs no longer outrank live ones.
            int maxPriority = GetMaxPriority();
            // A Do that adds to or removes from listBuff during this foreach makes List
            // enumeration throw InvalidOperationException.
            foreach (BaseBuff buff in listBuff)
            {
                buff.Do(maxPriority);
            }
        }
    }
}
