/*
 * Queues values in a chain of fixed-size array segments. Enqueue fills the last segment and links
 * a new one when it is full, while readers move _first past drained segments. Per its comments,
 * one thread enqueues and one dequeues, and _count is published by a volatile write.
 */
using System;
using System.Threading;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.generator;
using Blocksters.MathLib;

public class LocklessQueue<T> : IQueue<T>
{
	private class Item {
		public Item Next;
		private Int32 _pos;
		private Int32 _count;
		
		private readonly T[] _values;
		
		public Item(int capacity) {
			_pos = _count = 0;
			_values = new T[capacity];
			Next = null;
		}
		
		// Rely on **atomic** access of int32:
		public bool IsValid { get { return _pos < _count; } }
		
		// Only enqueue thread accesses this
		public bool PutValue(T value) {
			if (_count < _values.Length) {
				_values[_count] = value;
				// The slot is written before the count, so a reader that sees the new count also
				// sees the value.
				Volatile.Write(ref _count, _count + 1);
				return true;
			} else
				return false;
		}
		
		// Only dequeue thread accesses this
		public T TakeValue() {
			int pos = _pos++;
			T value = _values[pos];
			_values[pos] = default(T);
			
			return value;
		}
	}

	private readonly int _allocSize;
	private Item _first, _last;
	
	public LocklessQueue(int allocSize) {
		// Sizes below 1 become 1, so each segment holds at least one value.
		_allocSize = Math.Max(1, allocSize);
		
		_first = _last = new Item(_allocSize);
	}
	
	public bool IsEmpty {
		get {
			while (!_first.IsValid && _first.Next != null)
				_first = _first.Next;
			
			return !_first.IsValid;
		}
	}
	
	public void Enqueue(T value) {
		if (!_last.PutValue(value)) {
			Item newItem = new Item(_allocSize);
			newItem.PutValue(value);
			_last.Next = newItem;
			_last = newItem;
		}
	}
	
	public T Dequeue() {
		while (!_first.IsValid && _first.Next != null)
			_first = _first.Next;
		
		if (!_first.IsValid)
			throw new InvalidOperationException();
		
		return _first.TakeValue();
	}

    public int count() {
        while (!_first.IsValid && _first.Next != null)
            _first = _first.Next;

        // Returns 1 while some value is readable and 0 otherwise, not the number of values.
        return _first.IsValid ? 1 : 0;
    }
}
