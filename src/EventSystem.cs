/*
 * Acts as a singleton event bus. Handlers subscribe per GAME_EVENT_ID through RegisterEventHandle,
 * and PushEvent pairs the string parameters with that id's EVENT_DEFINE and queues the result.
 * Tick, called each frame, delivers every queued quick event in order and reads the head of the
 * delayed list once enough ticks have passed. Each EVENT_DEFINE keeps a list of handlers for
 * duplicate checks, plus a combined multicast delegate, which is what actually gets invoked. An
 * event pushed for an id that has never had a handler registered is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;


public class CEventSystem
{
    private static readonly CEventSystem instance = new CEventSystem();
    private uint m_dwLastTickCount = 0;
    private const uint WORK_STEP = 2;
    private Dictionary<GAME_EVENT_ID, EVENT_DEFINE> allEventHandlers = new Dictionary<GAME_EVENT_ID, EVENT_DEFINE>();
    private List<EVENT> delayEvtList = new List<EVENT>();
    private List<EVENT> quickEvtList = new List<EVENT>();

    public static CEventSystem Instance
    {
        get { return instance; }
    }

    public void Tick()
    {
        if (delayEvtList.Count > 0)
        {
            // Tick counts come from the game's time system; the delayed list is served only when
            // deltStep reaches WORK_STEP.
            uint dwTickCount = GameProcedure.s_pTimeSystem.GetTickCount();
            uint deltStep = dwTickCount - m_dwLastTickCount;
            if (deltStep >= WORK_STEP)
            {
                m_dwLastTickCount = dwTickCount;
                try
                {
                    // Only the head of the delayed list is delivered here, and it leaves the list
                    // once delivered.
                    EVENT evt = delayEvtList[0];
                    if (evt.eventDefine.FuncNotify==null)
                    {
                        LogManager.LogWarning("evt.eventDefine.FuncNotify evt.eventDefine.idEvent " + evt.eventDefine.idEvent);
                    }
                    else
                    if (evt.eventDefine.FuncNotify != null)
                    {
                        evt.eventDefine.FuncNotify(evt.eventDefine.idEvent, evt.Params);
                    }
                    delayEvtList.RemoveAt(0);
                }
                catch (Exception ex)
                {
                    LogManager.LogError(ex.ToString());
                    // A delayed event whose handler throws is removed too, so a later Tick moves on
                    // to the next one.
                    delayEvtList.RemoveAt(0);
                }
            }
        }

        if (quickEvtList.Count <= 0)
            return;
        try
        {
            // If a handler pushes quick events during delivery, they are appended to this list, so
            // they are also delivered within the same Tick.
            while (quickEvtList.Count > 0)
            {
                EVENT evt = quickEvtList[0];
                if (evt.eventDefine.FuncNotify != null)
                {
                    evt.eventDefine.FuncNotify(evt.eventDefine.idEvent, evt.Params);
                }
                // Remove takes out the first equal element, which is the head that was just
                // delivered.
                quickEvtList.Remove(evt);
            }
        }
        catch (Exception ex)
        {
            LogManager.LogError(ex.ToString());
            // One throwing handler discards every event still queued, including those not yet
            // delivered.
            quickEvtList.Clear();

        }
    }


    //注册事件
    public void RegisterEventHandle(GAME_EVENT_ID eventId, EventHandler funHandle)
    {
        if (allEventHandlers.ContainsKey(eventId))
        {
            allEventHandlers[eventId].RegistEvent(funHandle);
        }
        else
        {
            // The first registration for an id creates its EVENT_DEFINE through the one-argument
            // constructor, so delayProcess starts false.
            allEventHandlers[eventId] = new EVENT_DEFINE(eventId);
            allEventHandlers[eventId].RegistEvent(funHandle);
        }

    }


    //取消事件
    public void UnRegistEventHandle(GAME_EVENT_ID eventId, EventHandler funHandle)
    {
        if (allEventHandlers.ContainsKey(eventId))
        {
            allEventHandlers[eventId].UnRegistEvent(funHandle);
        }

    }

    //推送事件
    public void PushEvent(GAME_EVENT_ID eventId, List<string> vParam)
    {
        //调用键值之前，检查该辑对象是否包含指定的键
        if (allEventHandlers.ContainsKey(eventId))
        {
            // Each push makes a new EVENT but shares the id's EVENT_DEFINE. Because FuncNotify is
            // read at Tick time, handlers registered after the push but before delivery also
            // receive the event.
            EVENT evt = new EVENT();
            evt.eventDefine = allEventHandlers[eventId];

            evt.Params = vParam;
            // The definition's delayProcess flag alone decides which queue the event joins.
            if (allEventHandlers[eventId].delayProcess != true)
            {
                quickEvtList.Add(evt);
            }
            else
                delayEvtList.Add(evt);

        }
    }

    /// <summary>
    /// Handlers receive every parameter as a string; the numeric overloads convert with
    /// Convert.ToString, so receivers must parse the values back.
    /// </summary>
    public delegate void EventHandler(GAME_EVENT_ID gameEventId, List<string> vParam);


    //推送事件的方式
    public void PushEvent(GAME_EVENT_ID eventId, string sParam)
    {
        List<string> l = new List<string>();
        l.Add(sParam);

        PushEvent(eventId, l);
    }
    public void PushEvent(GAME_EVENT_ID eventId, string sParam1, string sParam2)
    {
        List<string> l = new List<string>();
        l.Add(sParam1);
        l.Add(sParam2);
        PushEvent(eventId, l);
    }
    public void PushEvent(GAME_EVENT_ID eventId, int iParam)
    {
        List<string> l = new List<string>();
        // Convert.ToString formats with the current culture, so the text of a number depends on
        // the machine's locale settings.
        l.Add(Convert.ToString(iParam));

        PushEvent(eventId, l);
    }
    public void PushEvent(GAME_EVENT_ID eventId, float param)
    {
        List<string> l = new List<string>();
        l.Add(Convert.ToString(param));

        PushEvent(eventId, l);
    }
    public void PushEvent(GAME_EVENT_ID eventId, float param1,float param2,float param3)
    {
        List<string> l = new List<string>();
        l.Add(Convert.ToString(param1));
        l.Add(Convert.ToString(param2));
        l.Add(Convert.ToString(param3));

        PushEvent(eventId, l);
    }
    public void PushEvent(GAME_EVENT_ID eventId)
    {
        // Passes an empty list rather than null, so handlers can read vParam.Count without a null
        // check.
        List<string> l = new List<string>();

        PushEvent(eventId, l);
    }
}



//推送事件传递的参数
public class EVENT
{
    public EVENT_DEFINE eventDefine;
    List<string> lParams = new List<string>();

    public EVENT()
    {
    }

    public List<string> Params
    {
        get { return lParams; }
        set { lParams = value; }
    }


}
//推送事件传递的类型
public class EVENT_DEFINE
{
    public GAME_EVENT_ID idEvent;
    public bool delayProcess = false;
    /// <summary>
    /// funcNotify is the membership list used to reject duplicates; funcHandler is the delegate
    /// built from the same handlers, and FuncNotify exposes it.
    /// </summary>
    List<CEventSystem.EventHandler> funcNotify;

    CEventSystem.EventHandler funcHandler;

    public EVENT_DEFINE(GAME_EVENT_ID id): this(id,false){ }

    public EVENT_DEFINE(GAME_EVENT_ID id, bool delay)
    {
        idEvent = id;
        delayProcess = delay;
    }


    /// <summary>
    /// Null until the first handler registers, and null again once all are removed, because
    /// removing the last delegate from a multicast yields null.
    /// </summary>
    public CEventSystem.EventHandler FuncNotify
    {
        get
        {
            return funcHandler;
        }

    }


    //订阅事件
    public void RegistEvent(CEventSystem.EventHandler evtHandler)
    {
        // Registering a delegate equal to one already listed (same method and target) is ignored,
        // so a handler runs at most once per event.
        if (funcNotify != null)
        {
            if (funcNotify.Contains(evtHandler))
            {
                return;
            }
            funcNotify.Add(evtHandler);
            funcHandler += evtHandler;
        }
        else
        {
            funcNotify = new List<CEventSystem.EventHandler>();
            funcNotify.Add(evtHandler);
            funcHandler += evtHandler;
        }

    }

    //取消事件订阅
    public void UnRegistEvent(CEventSystem.EventHandler evtHandler)
    {
        if (funcNotify != null)
        {
            if (funcNotify.Contains(evtHandler))
            {
                funcNotify.Remove(evtHandler);
            }
            // Removing a delegate that is not in the multicast leaves it unchanged.
            funcHandler -= evtHandler;
        }
    }
}
