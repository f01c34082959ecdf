/*
 * Gives a MonoBehaviour subclass one shared instance: the getter finds one in the scene or creates
 * a GameObject carrying it, and Awake claims the slot for the first object awakened. OnDestroy
 * calls Release on the cached instance and empties the slot.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {

    private static T _instance;

    protected MonoSingleton() {
    }

    public static T Instance {

        get {
            if(_instance == null) {
                _instance = FindObjectOfType(typeof(T)) as T;
                if(_instance == null) {
                    GameObject obj = new GameObject(typeof(T).ToString());  //null 값일 경우 새로 생성
                    _instance = obj.AddComponent<T>();
                }
                // Init runs only when this getter fills the slot, not for an object registered
                // through Awake.
                _instance.Init();
            }
            return _instance;
        }
    }

    void Awake() {
        if(_instance == null)  // 인스턴스가 널일 경우(최초 생성일 경우), 자기 자신을(this) 인스턴스에 넣어줌
            _instance = this as T;
    }

    public virtual void Init() {

    }

    public virtual void Release() {

    }

    void OnApplicationQuit() {
    }

    void OnDestroy() {
        if(_instance != null) {
            _instance.Release();
            _instance = null;
        }
    }
}
