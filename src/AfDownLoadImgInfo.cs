/// <summary>
/// One image named in the download list: iType 0 banner, 1 event, 2 gacha, and its file name.
/// </summary>
public class AfDownLoadImgInfo
{
	public int		iType		= 0;
	public string	kImgName	= string.Empty;
}
