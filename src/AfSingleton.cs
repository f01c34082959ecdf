/// <summary>
/// Creates one shared T with its parameterless constructor on the first read of Instance and
/// returns that same object on every later read.
/// </summary>
public abstract class AfSingleton<T> where T : new() {

    protected AfSingleton() {
    }

    private static T _instance = default(T);

    public static T Instance {

        get {
            if(_instance == null) {
                _instance = new T();
            }
            return _instance;
        }
    }
}
