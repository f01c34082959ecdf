using UnityEngine;

/// <summary>
/// 해당 파일이 업로드 된 서버
/// </summary>
public enum UploadType
{
	/// <summary>
	/// Explicit 0 makes Both the default for an unset value.
	/// </summary>
	Both = 0,					// 둘다
	Client,						// 클라이언트
	Server,						// 캐쉬 서버
}

/// <summary>
/// 테이블을 올릴 DB 서버
/// </summary>
public enum ServerType
{
	DevServer,
	QAServer,
	ReleaseServer,
}
