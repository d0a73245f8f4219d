// Stand-in for PUN 1.x PhotonStream: values written by the owner in order, read back in the same order.
using System.Collections.Generic;

public class PhotonStream
{
    private readonly List<object> data;
    private int readIndex;

    internal PhotonStream(bool write, object[] incoming)
    {
        isWriting = write;
        data = incoming != null ? new List<object>(incoming) : new List<object>();
    }

    public bool isWriting { get; private set; }

    public bool isReading { get { return !isWriting; } }

    public int Count { get { return data.Count; } }

    internal object[] ToArray() { return data.ToArray(); }

    public void Serialize(ref int value) { value = Pass(value); }

    public void Serialize(ref bool value) { value = Pass(value); }

    public void Serialize(ref float value) { value = Pass(value); }

    public void Serialize(ref byte value) { value = Pass(value); }

    // Writing appends the value; reading takes the next one, or leaves the value as it is when nothing is left.
    private T Pass<T>(T value)
    {
        if (isWriting)
        {
            data.Add(value);
            return value;
        }
        if (readIndex >= data.Count) return value;
        object next = data[readIndex++];
        return next is T ? (T)next : value;
    }
}
