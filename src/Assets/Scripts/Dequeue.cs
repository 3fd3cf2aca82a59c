/*
 * A capacity-bounded stack: AddFirst pushes to the front and trims the back once past capacity,
 * and Pop removes and returns the newest item.
 */
using System.Collections.Generic;
using System.Linq;

public class Dequeue<T> where T:new()
{
    private LinkedList<T> _data;
    private int _capacity;
    public Dequeue(int capacity)
    {
        _capacity = capacity;
        _data = new LinkedList<T>();
    }

    public void AddFirst(T element)
    {
        _data.AddFirst(element);
        if (_data.Count > _capacity)
        {
            _data.RemoveLast();
        }
    }

    public T Pop()
    {
        // First() throws on an empty list, so callers must not pop more than they pushed.
        T result = _data.First();
        _data.RemoveFirst();
        return result;
    }

    public int Count { get { return _data.Count; } }
}
