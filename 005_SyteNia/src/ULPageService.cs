/*
 * Keeps one process-wide list of page arguments in static fields. AddPageData clears the list and
 * copies in the given items, but only while the lock flag is false. LockPageData sets that flag,
 * and AddPageData calls are ignored until UnLockPageData clears it. GetPageData returns the shared
 * list itself, so callers see later changes to it.
 */
using System;
using System.Collections.Generic;

namespace SyteNia
{
    public class ULPageService    
    {
        public static List<Object> _argsList = new List<Object>();
        public static bool _dataFlag = false;

        public static List<Object> GetPageData()
        {
            return _argsList;
        }

        public static void AddPageData(List<Object> pageDataList)
        {
            if (!IsPageDataLock())
            {
                ResetPageData();
                foreach (Object o in pageDataList)
                {
                    _argsList.Add(o);
                }
            }
        }

        public static void ResetPageData()
        {
            if(_argsList != null)
                _argsList.Clear();
        }

        public static void UnLockPageData()
        {
            _dataFlag = false;
        }

        public static void LockPageData()
        {
            _dataFlag = true;
        }

        public static bool IsPageDataLock()
        {
            if(_dataFlag)
                return true;
            else
                return false;
        }
    }
}
