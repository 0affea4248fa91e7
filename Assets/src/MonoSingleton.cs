using Assets.scripts.common;

/// <summary>
/// The project's singleton (GenericSingletonClass) with a teardown hook that subclasses extend.
/// </summary>
public class MonoSingleton<T> : GenericSingletonClass<T> where T : MonoSingleton<T>
{
    protected virtual void OnDestroy()
    {
    }
}
