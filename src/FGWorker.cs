/*
 * Runs jobs on Unity's main thread that other threads hand in, keyed by chunk coordinate, and also
 * provides a lock-and-monitor blocking queue. FGWorker keeps at most one pending job per chunk: a
 * linked list gives the run order and a dictionary maps each chunk to its node, and both are
 * guarded by one lock. Each frame, Update takes jobs from the front until the time budget is
 * spent.
 */
using UnityEngine;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.generator;
using Blocksters.MathLib;

internal class BlockingQueue<T> : IQueue<T> {
    private Queue<T> _queue = new Queue<T>();
	
	/// <summary>
	/// Pulse wakes at most one thread that is waiting in Dequeue.
	/// </summary>
	public void Enqueue(T data) {
		lock (_queue)
		{
			_queue.Enqueue(data);
			Monitor.Pulse(_queue);
		}
    }

    public T Dequeue() {
        lock (_queue)
        {
			// A loop, not a single if: another consumer may take the item before a woken waiter
			// gets the lock back.
			while (_queue.Count == 0)
				Monitor.Wait(_queue);
			return _queue.Dequeue();
		}
    }

    public int count()
    {
        lock (_queue)
        {
            return _queue.Count;
        }
    }
}

public class FGWorker : MonoBehaviour
{
	public delegate void Job();
	private struct JobEntry {
		public Vector3i chunkId;
		public Job job;
	}
    /// <summary>
    /// Set in Start. Until then it is null, so even calls to submit made on the main thread are
    /// queued rather than run.
    /// </summary>
    private Thread mainThread;
	private LinkedList<JobEntry> jobs = new LinkedList<JobEntry>();
	private Dictionary<Vector3i,LinkedListNode<JobEntry>> chunkJobs = new Dictionary<Vector3i,LinkedListNode<JobEntry>>(new Vector3iEqualityComparer());
	private object lockObj = new object();
	
	void Update() {
		// Keeps running jobs until about 20 ms have passed since the previous frame's time. Time.time
		// stands still within a frame, so the clock read is the real one.
		float previousFrameTime = Time.realtimeSinceStartup - Time.deltaTime;
 		// This is a do-while, so if any job is queued, at least one runs each frame even when the
 		// budget is already spent.
 		do {
			Job job = dequeue();
			if (job == null) {
				return;
			}
			job();
		} while (Time.realtimeSinceStartup - previousFrameTime < 0.02f);
	}

	Job dequeue() {
		lock (lockObj) {
			LinkedListNode<JobEntry> first = jobs.First;
			if (first == null)
				return null;
			jobs.Remove(first);
			chunkJobs.Remove(first.Value.chunkId);
			return first.Value.job;
		}
	}

	public void submit(Vector3i chunkId, Job job) {
		if (Thread.CurrentThread == mainThread) {
			job();
			return;
		}
		
		lock (lockObj) {
			LinkedListNode<JobEntry> oldJob;
			// A second job for a chunk that is already queued replaces the old job in its node and
			// keeps its place. With A, B queued, submit(A, j2) leaves the order A, B, and only j2
			// runs for A.
			if (chunkJobs.TryGetValue(chunkId, out oldJob)) {
				oldJob.Value = new JobEntry {chunkId=chunkId, job=job};
			} else {
				LinkedListNode<JobEntry> newJob = new LinkedListNode<JobEntry>(new JobEntry {chunkId=chunkId, job=job});
				jobs.AddLast(newJob);
				chunkJobs[chunkId] = newJob;
			}
		}
	}
	
	public void submitHi(Vector3i chunkId, Job job) {
		if (Thread.CurrentThread == mainThread) {
			job();
			return;
		}
		
		lock (lockObj) {
			LinkedListNode<JobEntry> oldJob;
			if (chunkJobs.TryGetValue(chunkId, out oldJob)) {
				oldJob.Value = new JobEntry {chunkId=chunkId, job=job};
			} else {
				LinkedListNode<JobEntry> newJob = new LinkedListNode<JobEntry>(new JobEntry {chunkId=chunkId, job=job});
				// New chunks go to the front: with A, B queued, submitHi(C) gives C, A, B. A chunk
				// that is already queued is not moved.
				jobs.AddFirst(newJob);
				chunkJobs[chunkId] = newJob;
			}
		}
	}
   
    private void Start() 
    {
        mainThread = Thread.CurrentThread;
    }
}
