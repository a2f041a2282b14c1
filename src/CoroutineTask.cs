/*
 * Runs a step function as an IEnumerator: each MoveNext calls it with the current index, a true
 * result advances the index and progress, and a false result marks the task done and ends
 * iteration.
 */
using UnityEngine;
using System.Collections;

class CoroutineTask : IEnumerator
{
    public delegate bool DoTaskFunc( int taskIdx );

    private DoTaskFunc taskFunc;
    private int taskCount;
    private int taskIdx;

	public CoroutineTask( DoTaskFunc func, int count )
    {
        isDone = false;
        progress = 0;
        taskFunc = func;
        taskCount = count;
    }

	public bool isDone{ get; private set; } 
	public float progress{ get; private set; }
	public void Reset(){ throw new System.NotSupportedException(); }
    public System.Object Current { get { return null; } }

	public bool MoveNext()
	{
        if (taskFunc == null)
        {
            return false;
        }

        if (taskFunc(taskIdx))
        {
            ++taskIdx;
            // The index is held at taskCount so progress never passes 1; with count 4, two
            // successful steps give 0.5.
            if ( taskIdx > taskCount )
            {
                taskIdx = taskCount;
            }
            progress = (float)taskIdx / taskCount;
            return true;
        }
        else
        {
            isDone = true;
            progress = 1.0f;
            return false;
        }
	}
}
