// Stand-in for NGUI's EventDelegate, written for this project (not NGUI's source):
// a callback held in a List<EventDelegate>, run by Execute; one-shot entries are removed when they run.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public bool oneShot;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public void Execute()
	{
		if (mCallback != null) mCallback();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	// A callback already in the list is not added twice; the entry holding it is returned.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i].mCallback == callback) return list[i];
		}
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	// Runs every entry present when called. A one-shot entry leaves the list before it runs, so a
	// callback that adds itself again (or restarts the sender) keeps its new entry.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null || list.Count == 0) return;
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; ++i)
		{
			EventDelegate del = copy[i];
			if (del.oneShot)
			{
				if (!list.Remove(del)) continue;
			}
			else if (!list.Contains(del))
			{
				continue;
			}
			del.Execute();
		}
	}
}
