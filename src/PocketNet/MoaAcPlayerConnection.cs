using System;

namespace PocketNet
{
    /// <summary>
    /// PocketNet 内部部で使用するコマンドの定義。
    /// </summary>
    /// <remarks>
    /// PocketNet で定義するコマンドについてあらかじめ説明する。
    ///     * PocketNet が定義するコマンドは全て 2000 番以上とする。
    ///     * PocketNet が定義するコマンドのうち、2000 ～ 2999 番までのすべての値は PocketNet の管理下にある。
    ///         - 上記番号の変更を要求する場合、次に使用する番号をプログラマ間であらかじめ相談すること。
    ///     * Policy を設定するために (AC で別途定義している Policy の通達など) 専用の Byte コマンドを使用する。
    ///         - ここで定義したものは全て Byte コマンドになる。
    /// </remarks>
    internal enum ByteCmd : byte
    {
        /// <summary>
        /// クライアントがポリシーを使用するとき接続を要求するコマンドの Byte 値。
        /// </summary>
        /// <remarks>
        /// セキュリティ的に意味があるかは疑念が残るが、念のため定義する。
        /// </remarks>
        ConnectReq = 245, // 0xF5
        /// <summary>
        /// クライアントがポリシーを使用するとき要求を許可したことを伝えるコマンドの Byte 値。
        /// </summary>
        ConnectRes, // 0xF6
        /// <summary>
        /// GameServer が NAT を超えるため公開アドレス情報を通知するコマンドの Byte 値。
        /// </summary>
        ConnectToPeer = 244, // 0xF4
        /// <summary>
        /// クライアントがポリシーを使用するとき要求を拒否することをを伝えるコマンドの Byte 値。
        /// </summary>
        RefuseConnection = 243, // 0xF3
        /// <summary>
        /// PocketNet を閉じるコマンドの Byte 値。
        /// </summary>
        Disconnect = 240
    };

    /// <summary>
    /// PocketNet 内部部で使用するコマンドの定義。
    /// </summary>
    /// <remarks>
    /// PocketNet で定義するコマンドについてあらかじめ説明する。
    ///     * PocketNet が定義するコマンドは全て 2000 番以上とする。
    ///     * PocketNet が定義するコマンドのうち、2000 ～ 2999 番までのすべての値は PocketNet の管理下にある。
    ///         - 上記番号の変更を要求する場合、次に使用する番号をプログラマ間であらかじめ相談すること。
    /// </remarks>
    internal enum Cmd : ushort
    {
        /// <summary>
        /// Assignment #1 コマンドを送信するためのコマンド。
        /// </summary>
        RemoteAssignment = 2047, // 0x07FF
        /// <summary>
        /// Assignment #1 リクエストを送信するためのコマンド。
        /// </summary>
        AssignmentRequest = 2046, // 0x07FE
        /// <summary>
        /// Assignment #1 リクエストに対するレスポンスを送信するためのコマンド。
        /// </summary>
        AssignmentResponse = 2045, // 0x07FD
        /// <summary>
        /// Assignment #1 のリクエストが終わったことを通知するためのコマンド。
        /// </summary>
        FinishRemoteAssignments = 2044, // 0x07FC
        /// <summary>
        /// ServerRequest のリプライで利用するコマンド
        /// </summary>
        RequestResponse = 2042, // 0x07FA
        /// <summary>
        /// 必要な場合、ユーザID を通知するコマンド。
        /// </summary>
        SetUserId = 2041 // 0x07F9
    };

    /// <summary>
    /// ゲームサーバ (間接的にはコネクションサーバ) へ送信するコマンドの列挙型。
    /// </summary>
    public enum RoomCmd : ushort
    {
        /// <summary>
        /// ルームの作成をリクエストするコマンド。
        /// </summary>
        RequestCreateRoom = 1999, // 0x07CF
        /// <summary>
        /// ルーム作成の応答のコマンド。
        /// </summary>
        ResponseCreateRoom = 1998, // 0x07CE
        /// <summary>
        /// ルーム参加のリクエストを送信するコマンド。
        /// </summary>
        RequestEnterRoom = 1997, // 0x07CD
        /// <summary>
        /// ルーム参加リクエストのレスポンスを送信するコマンド。
        /// </summary>
        ResponseEnterRoom = 1996, // 0x07CC
        /// <summary>
        /// ルーム内の立場（スロット番号）が変更になったことをルーム内に通達するコマンド。
        /// </summary>
        RoomMasterSlot = 1995, // 0x07CB
        /// <summary>
        /// ルーム参加を通知するためのコマンド。
        /// </summary>
        EnteredUser = 1994, // 0x07CA
        /// <summary>
        /// ルーム退室を通知するためのコマンド。
        /// </summary>
        LeftUser = 1993, // 0x07C9
    };

    /// <summary>
    /// 仮想世界関連のコマンド。
    /// </summary>
    internal enum ViewCmd : ushort
    {
        /// <summary>
        /// プレイヤーView を生成する。
        /// </summary>
        CreateOwnerPlayerView = 2030, // 0x07EE
        /// <summary>
        /// プレイヤーのペットView を生成する。
        /// </summary>
        CreateOwnerPetView, // 0x07EF
        /// <summary>
        /// プレイヤーView の Proxy を生成する。
        /// </summary>
        CreateProxyPlayerView, // 0x07F0
        /// <summary>
        /// プレイヤーのペットView の Proxy を生成する。
        /// </summary>
        CreateProxyPetView, // 0x07F1
        /// <summary>
        /// モンスターView を生成する。
        /// </summary>
        CreateMonsterView, // 0x07F2
        /// <summary>
        /// モンスターView を破棄する。
        /// </summary>
        DestroyView = 2026, // 0x07EA
        /// <summary>
        /// ゲームサーバを切り替える。
        /// </summary>
        ChangeServer = 2025, // 0x07E9
        /// <summary>
        /// ViewState の SyncData を伝える。
        /// </summary>
        Sync = 2023, // 0x07E7
    };
}
