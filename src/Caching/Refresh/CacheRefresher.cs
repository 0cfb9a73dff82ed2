/*
 * Keeps, per key, a last-refresh time and a list of refresh times, and trims from that list any
 * time more than an hour old on each new refresh. RefreshEntries writes both hashtables and
 * CountEntries reads the list. Both of these catch every exception and send the message and stack
 * trace to the logger. The static constructor creates both tables before any member runs, and
 * every table, list and logger access goes through a one-line static helper that casts an object
 * argument to its real type.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using net.xhfz.common;
namespace Caching.Refresh
{
   partial class CacheRefresher
    {

		/// <summary>
		/// A log4net ILog held as object; LogError casts it back.
		/// </summary>
		private static object logger;

		/// <summary>
		/// Maps each key to the time of its latest refresh.
		/// </summary>
		public static object Timestamps;

		/// <summary>
		/// Maps each key to an ArrayList of boxed int refresh times.
		/// </summary>
		private static object entryLists;

        public static long LastRunTime=0;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void RefreshEntries(object key)
		{
		    try
		    {
		        // Hashtable.Add throws on a key already present, so any old value is removed
		        // before the new time is added. A null key throws and ends in the catch block.
		        if(CacheRefresher.ContainsKey(Timestamps,key)){
		            CacheRefresher.RemoveKey(Timestamps,key);
		        }
		        CacheRefresher.AddKeyValue(Timestamps,key,CacheRefresher.GetCurrentTime());
		        ArrayList entries=(ArrayList)CacheRefresher.GetEntries(entryLists,key);
		        if(entries==null){
		            entries=new ArrayList();
		            CacheRefresher.AddKeyValue(entryLists,key,entries);
		        }
		        // The new time is added before the scan, but it can never count as expired.
		        CacheRefresher.AddToList(entries,CacheRefresher.GetCurrentTime());
		        ArrayList expired=new ArrayList();
		        // Expired times go into a separate list first because removing from entries inside
		        // this loop would shift the indexes. Example: with entries 1000 and 3000 and now
		        // 4601, 1000+3600=4600 is below 4601, so 1000 goes. At 4600 it would stay, because
		        // the test is strict.
		        for(int i=0;i<CacheRefresher.GetCount(entries);i++){
		            int time=(int)CacheRefresher.GetItem(entries,i);
		            if(time+3600<CacheRefresher.GetCurrentTime()){
		                CacheRefresher.AddToList(expired,time);
		            }
		        }
		        for(int i=0;i<CacheRefresher.GetCount(expired);i++){
		            // ArrayList.Remove drops only the first equal value. Duplicate times appear
		            // once each in expired, so each copy is removed.
		            CacheRefresher.RemoveItem(entries,CacheRefresher.GetItem(expired,i));
		        }
		    }
		    catch(Exception ex)
		    {
		        CacheRefresher.LogError(logger,CacheRefresher.JoinText(GetMessage(ex),GetStackTrace(ex)));
		    }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int CountEntries(object key)
		{
            // Returns 0 both for a key with no list and after a logged exception.
            int count=0;
            try
            {
                if (CacheRefresher.GetEntries(entryLists,key) != null)
                {
                    ArrayList entries=(ArrayList)CacheRefresher.GetEntries(entryLists,key);
                    count=CacheRefresher.GetCount(entries);
                }
                else
                {
                    count=0;
                }
            }
            catch (Exception ex)
            {
                CacheRefresher.LogError(logger, CacheRefresher.JoinText(CacheRefresher.GetMessage(ex), CacheRefresher.GetStackTrace(ex)));
                return 0;
            }
            return count;
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		static CacheRefresher()
		{
		    EnsureInitialized();
		    // GetCurrentMethod reports GetCurrentMethodInfo itself, whose declaring type is
		    // CacheRefresher, so the logger is named after this class.
		    logger=GetLogger(GetDeclaringType(GetCurrentMethodInfo()));
		    Timestamps=new Hashtable();
		    entryLists=new Hashtable();
		    LastRunTime=0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CacheRefresher() {
            CacheRefresher.EnsureInitialized();
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ContainsKey(object table,object key)
		{
			return  ((Hashtable)table).Contains(key);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RemoveKey(object table,object key)
		{
			 ((Hashtable)table).Remove(key);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetCurrentTime()
		{
			return  DateUtil.getCurTime();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddKeyValue(object table,object key,object value)
		{
			 ((Hashtable)table).Add(key,value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEntries(object table,object key)
		{
			return  ((Hashtable)table)[key];
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int AddToList(object list,object item)
		{
			return  ((ArrayList)list).Add(item);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetItem(object list, int index)
        {
            return ((ArrayList)list)[index];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCount(object list)
        {
            return ((ArrayList)list).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveItem(object list,object item)
        {
            ((ArrayList)list).Remove(item);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage(object ex)
        {
            return ((Exception)ex).Message;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStackTrace(object ex)
        {
            return ((Exception)ex).StackTrace;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object JoinText(object first,object second)
		{
			// Concatenating a null string, such as a missing stack trace, yields the other part
			// unchanged.
			return  ((string)first)+((string)second);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void LogError(object log,object message)
		{
			 ((log4net.ILog)log).Error(message);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EnsureInitialized()
        {
            Bootstrapper.dwd();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentMethodInfo()
        {
            return System.Reflection.MethodBase.GetCurrentMethod();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetDeclaringType(object member)
        {
            return ((MemberInfo)member).DeclaringType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLogger(Type type)
        {
            return log4net.LogManager.GetLogger(type);
        }
    }

}
