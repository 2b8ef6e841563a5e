// The game's own queue interface, for handing work between threads.
namespace Blocksters.Terrain.generator
{
    public interface IQueue<T>
    {
        void Enqueue(T item);
        T Dequeue();
        int count();
    }
}
