namespace Braravex.Engine
{
    /// <summary>
    /// A system held by the SystemLocator.
    /// </summary>
    public interface ISystem
    {
        void Initialize();
        void Reset();
    }

    /// <summary>
    /// A system that fetches the other systems it needs; SetSystemDependencies runs before any Initialize.
    /// </summary>
    public interface IDependencySystem : ISystem
    {
        void SetSystemDependencies();
    }

    /// <summary>
    /// Something that is ticked each frame.
    /// </summary>
    public interface ITickable
    {
        void Tick();
    }

    /// <summary>
    /// A system that the SystemLocator ticks each frame.
    /// </summary>
    public interface ITickableSystem : ISystem, ITickable
    {
    }
}
