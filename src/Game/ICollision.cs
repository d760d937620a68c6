/*
 * Visibility flag and disposal, as PoolObject implements them for pooled objects.
 */
namespace Game
{
    public interface ICollision
    {
        bool IsVisible { get; set; }

        void Dispose();
    }
}
