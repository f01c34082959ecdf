using UnityEngine;

// 유니버설 클릭이펙트와 DontDestroyOnLoad 되어야 하는 매니져는 이 클래스를 상속한다.
public abstract class MonoSingletonPersistent<T> : MonoBehaviour where T : MonoSingletonPersistent<T> {

    /// <summary>
    /// Shared by every use of this T, so only one component per type is kept across scenes.
    /// </summary>
    private static T _instance;

    protected MonoSingletonPersistent() {
    }

    public static T Instance {

        get {
            // Lazy lookup: an instance already placed in the scene is reused before a new object
            // is made. Init runs once each time the cached instance is refilled.
            if(_instance == null) {
                _instance = FindObjectOfType(typeof(T)) as T;
                if(_instance == null) {
                    GameObject t_gameObject = new GameObject(typeof(T).ToString()); //null 값일 경우 새로 생성
                    _instance = t_gameObject.AddComponent<T>();
                }
                _instance.Init();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Reports whether an instance exists without creating one, unlike Instance.
    /// </summary>
    public static bool isAlive {
        get {
            return _instance != null;
        }
    }
    /// <summary>
    /// The first copy to wake keeps the slot and survives scene loads; any later copy destroys its
    /// own GameObject, so a duplicate placed in a scene disappears.
    /// </summary>
    private void Awake() {
        DontDestroyOnLoad(gameObject); // 로드시 씬이 변경되면 파괴되는 것 방지

        if(_instance == null) { // 인스턴스가 널일 경우(최초 생성일 경우), 자기 자신을(this) 인스턴스에 넣어줌
            _instance = this as T;
        } else {
            Destroy(gameObject); // 인스턴스가 널이 아닌경우(이미 생성되어 있는데 또 생성된 경우), 자기 자신을 파괴함!(게임 오브젝트 이외의 클래스들은 파괴하지 않음)
        }
    }

    public virtual void Init() {
    }

    public virtual void Release() {

    }

    private void OnApplicationQuit() {
    }

    /// <summary>
    /// Release runs on the cached instance, not on this object. A destroyed duplicate also reaches
    /// here but leaves the slot held by the surviving instance untouched.
    /// </summary>
    private void OnDestroy() {
        if(_instance != null && _instance == this) {
            _instance.Release();
            _instance = null;
        }
    }
}
