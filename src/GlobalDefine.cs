/*
 * Holds fixed Japanese UI text for connection failure, data update notices, account sign-in
 * prompts and errors, and button labels, plus a small record of three integer IDs.
 */
using UnityEngine;
using Jboy;
using P31RestKit;

/// <summary>
/// These are instance fields rather than constants, so each new instance starts with these texts
/// and any one of them can be changed per instance.
/// </summary>
public class AfJpString
{
    //일본 텍스트
    public string m_kMaintenanceDesc = "サーバーに接続できません。\nインターネット接続を確認し、再試行してください。";
    public string m_kDataDownLoadDesc = "最新データがあります。\n\nデータ更新を行います。";
    public string m_kNotMail = "アカウントを入力してください";
    public string m_kNotPass = "パスワードを入力してください";
    public string m_kErrorMail = "正しくないアカウントです。再入力してください。";
    public string m_kErrorPass = "誤ったパスワードです。再入力してください。";
    public string m_kErrorUserData = "アカウントを登録できません。\nメールアドレスやパスワードが正しいかご確認ください。";
    public string m_kErrorGarrezaAccount = "アカウントを連動できません。\nメールアドレスやパスワードが正しいかご確認ください。";
	public string m_kErrorAccountSameMachine = "既に登録済みのアカウントです";
    public string m_kSuccessLinkGarrezaAccount = "アカウントの連動が完了しました！連動アカウントで接続します。";

    public string m_kOk = "はい";
	public string m_kEUOk = "OK";

    public string m_kDateDownOk = "確認";

    public string m_kAccountDesc_1 = "メールアドレス";
    public string m_kAccountDesc_2 = "GarrezaGamesに登録したアドレスをご入力ください";
    public string m_kAccountDesc_3 = "パスワード";
    public string m_kAccountDesc_4 = "GarrezaGamesIDのパスワードをご入力ください";
    public string m_kAccountDesc_5 = "アカウント登録で機種変更時にデータを移行できます";

    public string m_kAccount_AccountBtn = "接続";
    public string m_kAccount_WebPageBtn = "新規作成";
    public string m_kAccount_Cancel = "キャンセル";

    public string m_kAccountError = "通信状態が良くありません。もう一度やり直してください。";

}

public class AfNotificationInfo
{

    /// <summary>
    /// All three start at 0, and the class has no logic of its own.
    /// </summary>
    public int _raidPlayID = 0;
    public int _raidFinishID = 0;
    public int _raidUseJewelID = 0;

}
