using UnityEngine;

/// <summary>
/// 해당 파일이 업로드 된 서버
/// </summary>
public enum UploadType
{
	/// <summary>
	/// Explicit 0 makes ClientAndServer the default for an unset value.
	/// </summary>
	ClientAndServer = 0,		// 둘다
	Client,						// 클라이언트
	Server,						// 캐쉬 서버
}
