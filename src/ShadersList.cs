using UnityEngine;

public class ShadersList : MonoBehaviour {

    /// <summary>
    /// Array is filled in the editor.
    /// </summary>
    public Shader[] list; //쉐이더 방식 : 쉐이더 , 오브젝트(NGUI별도)
}
