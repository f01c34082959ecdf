/*
 * Drives Android in-app jewel purchases through the Prime31 GoogleIAB plugin, turning its static
 * events into server reports, loading-indicator control and order logs. WaitForBillingSupported
 * starts the plugin. A billing-supported reply queries the store for every shop product, and the
 * inventory result stores the SKU list and consumes any purchases still owned. SendBuyJewelPrime31
 * needs that SKU list to start a purchase; a success is reported to the server, checked by
 * payload, queried again and consumed, and the server's consume reply sets the player's jewel
 * count. The order fields carry the current purchase between these callbacks, and three flags tell
 * the polling coroutines that a plugin reply has arrived. Failures and timeouts end, directly or
 * after a server reply, in HideProtocalLodingAndExit.
 */
using UnityEngine;
using System.Collections;
using System;
using Jboy;
using P31RestKit;
using System.Collections.Generic;
using System.Linq;

public class AfGoogleIABEventListener : MonoBehaviour
{
    // delegate 선언
    public delegate void ExitFunc();
    /// <summary>
    /// Order context copied by SendBuyJewelPrime31 and sent with every later purchase and consume
    /// report; the values stay from the last order until the next purchase starts.
    /// </summary>
    private string _orderPos = string.Empty;
    private int _jewelIndex = 0;
    private int _jewelCount = 0;
    /// <summary>
    /// Platform tag sent with every order log.
    /// </summary>
    private string _platform = "Android";
    /// <summary>
    /// SKU list from the most recent successful inventory query, which SendBuyJewelPrime31
    /// searches; every query replaces it, so the single-product query after a payload check leaves
    /// only that SKU.
    /// </summary>
    private List<GoogleSkuInfo> _skus;
    /// <summary>
    /// SKU chosen by the last SendBuyJewelPrime31; the purchase and consume handlers read its
    /// price, currency, description and ID, so it must be set before they run.
    /// </summary>
    private GoogleSkuInfo _sku;
    /// <summary>
    /// Purchase from the last success event; the payload check sends its developer payload and
    /// product ID.
    /// </summary>
    private GooglePurchase _purchase;

    /// <summary>
    /// Set by the matching plugin reply, success or failure, and never cleared in this class, so
    /// each Wait coroutine stops polling once its flag is set and ends at once on any later call.
    /// </summary>
    private bool _billingEvent = false;
    private bool _queryInventory = false;
    private bool _consumeEvent = false;

    /// <summary>
    /// Callback for the end of a flow, stored by WaitForBillingSupported or SetExitDeletgate; null
    /// means none. A flow can reach it more than once, for example a timeout followed by a late
    /// failure reply.
    /// </summary>
    private ExitFunc _exitDelegate;

    /// <summary>
    /// Subscribes to the plugin's static events; OnDisable removes the same handlers so a disabled
    /// or destroyed listener is neither called nor kept alive by the static delegates.
    /// </summary>
    void OnEnable()
    {
        // Listen to all events
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    void OnDisable()
    {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    // 구글 인앱과 연동 먼저 시작
    void billingSupportedEvent()
    {
        // Setting the flag lets WaitForBillingSupported stop polling before its timeout.
        _billingEvent = true;

        // Billing is ready, so the product list is requested next; purchases cannot start until
        // its reply fills _skus.
        RequestAndroidInventoryAll();

        // 로그
        string orderType = "billingSupportedEvent";
        string msg = "true";
        StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendOrderLog(AfGlobalData.Instance.m_kCharInfo.m_UID, orderType, msg, string.Empty, 0, _platform));

    }

    // 구글 인앱과 연동 실패
    void billingNotSupportedEvent(string error)
    {
        // The flag is set on failure too, so the billing wait loop stops instead of running to its
        // timeout.
        _billingEvent = true;

        HideProtocalLodingAndExit();

        // 로그
        string orderType = "billingNotSupportedEvent";
        StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendOrderLog(AfGlobalData.Instance.m_kCharInfo.m_UID, orderType, error, string.Empty, 0, _platform));

    }

    // 잔여물품 구매(OK) 또는 전체 제품 (InitAndroidIAB)
    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Prime31.Utils.logObject(purchases);
        Prime31.Utils.logObject(skus);

        _skus = skus;
        _queryInventory = true;

        // 잔여물품 제거
        if (purchases.Count > 0)
        {
            // Every purchase still owned is consumed; each consume reply reaches
            // consumePurchaseSucceededEvent or consumePurchaseFailedEvent, which report it to the
            // server.
            foreach (GooglePurchase p in purchases)
            {
                GoogleIAB.consumeProduct(p.productId);
            }

            // The first consume reply sets the flag, so one reply stops this wait however many
            // purchases were consumed.
            StartCoroutine(WaitForConsumePurchase());
        }

        // Hides loading without calling the exit delegate, unlike the failure paths.
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

        // 로그
        string orderType = string.Format("queryInventorySucceededEvent purchases: {0}", purchases.Count);
        string msg = skus.Count.ToString();
        StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendOrderLog(AfGlobalData.Instance.m_kCharInfo.m_UID, orderType, msg, string.Empty, 0, _platform));

    }

    // 모든 제품리스트 가져오기 실패
    void queryInventoryFailedEvent(string error)
    {
        _queryInventory = true;

        HideProtocalLodingAndExit();

        // 로그
        string orderType = "queryInventoryFailedEvent";
        StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendOrderLog(AfGlobalData.Instance.m_kCharInfo.m_UID, orderType, error, string.Empty, 0, _platform));

    }

    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {

    }


    /// <summary>
    /// Only whole non-negative numbers parse: the trimmed text goes through uint.TryParse and an
    /// empty string counts as "0". " 120 " gives 120 and "" gives 0, while "1.20" or text with a
    /// currency sign gives nDefaultValue.
    /// </summary>
    double ToDouble(string value, double nDefaultValue)
    {
        value = value.Trim();

        if (value == string.Empty)
        {
            value = "0";
        }

        uint result;
        if (uint.TryParse(value, out result))
        {
            return result;
        }

        return nDefaultValue;
    }

    // 구글 인앱 : 젬구입 성공
    void purchaseSucceededEvent(GooglePurchase purchase)
    {

        //결제 성공 -> 서버 체크 -> 결제 완료(젬 충전) 길드 경험치 (젬)
        string orderType = "purchaseSuccessfulEvent";

        double price = ToDouble(_sku.price, 0);
        MetapsAnalyticsScript.TrackPurchase("Jewels", price, _sku.priceCurrencyCode);

        // Kept for RetBuyJewelPrime31Purchase, which sends its payload and product ID for checking
        // after the server replies.
        _purchase = purchase;

        // Sends the order context and the store's signed purchase data to the server; the reply
        // goes to RetBuyJewelPrime31Purchase.
        StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendBuyJewelPrime31AndroidPurchase(AfGlobalData.Instance.m_kCharInfo.m_UID, _jewelIndex, purchase.productId, _orderPos, orderType, _sku.price, _jewelCount, _sku.priceCurrencyCode, purchase.purchaseState.ToString(), purchase.signature, purchase.originalJson, new Protocall.RecvFuncXML(RetBuyJewelPrime31Purchase)));


        string order_type = "purchaseSucceededEvent";
        string msg        = _sku.price.ToString();
        StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendOrderLog(AfGlobalData.Instance.m_kCharInfo.m_UID, order_type, msg, purchase.productId, _jewelCount, _platform));

    }

    // 구글 인앱 : 젬구입 실패
    void purchaseFailedEvent(string error, int response)
    {

        string orderType = "purchaseFailedEvent";
        // Reports the failure with the selected SKU's details and the plugin error; the server
        // reply also goes to RetBuyJewelPrime31Purchase.
        StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendBuyJewelPrime31Error(AfGlobalData.Instance.m_kCharInfo.m_UID, _jewelIndex, _sku.productId, _orderPos, _sku.description, _sku.price, _jewelCount, _sku.priceCurrencyCode, orderType, string.Empty, error, new Protocall.RecvFuncXML(RetBuyJewelPrime31Purchase)));
        // Loading is hidden and the exit delegate runs without waiting for the server reply.
        HideProtocalLodingAndExit();

        // 로그
        string order_type = "purchaseFailedEvent";
        string msg = error;
        StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendOrderLog(AfGlobalData.Instance.m_kCharInfo.m_UID, order_type, msg, _sku.productId, _jewelCount, _platform));
    }

    // 구글 인앱 : 잔여물품 처리(Consume)성공
    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        // Setting this flag ends WaitForConsumePurchase.
        _consumeEvent = true;

        string orderType = "consumePurchaseSucceededEvent";
        // Asks the server to grant the consumed product; RetBuyJewelPrime31Consume applies the
        // jewel count it returns.
        StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendBuyJewelPrime31AndroidConsume(AfGlobalData.Instance.m_kCharInfo.m_UID, _jewelIndex, purchase.productId, _orderPos, orderType, _sku.price, _jewelCount, _sku.priceCurrencyCode, purchase.purchaseState.ToString(), purchase.signature, purchase.signature, new Protocall.RecvFuncXML(RetBuyJewelPrime31Consume)));

        // 로그
        string  order_type = orderType;
        string msg = _sku.price.ToString();
        StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendOrderLog(AfGlobalData.Instance.m_kCharInfo.m_UID, order_type, msg, purchase.productId, _jewelCount, _platform));

    }

    // 구글 인앱 : 잔여물품 처리(Consume)실패
    void consumePurchaseFailedEvent(string error)
    {
        _consumeEvent = true;

        string orderType = "consumePurchaseFailedEvent";
        // The failure still goes to the server, and RetBuyJewelPrime31Consume handles the reply by
        // hiding loading and showing any reason.
        StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendBuyJewelPrime31Error(AfGlobalData.Instance.m_kCharInfo.m_UID, _jewelIndex, _sku.productId, _orderPos, _sku.description, _sku.price, _jewelCount, _sku.priceCurrencyCode, orderType, string.Empty, error, new Protocall.RecvFuncXML(RetBuyJewelPrime31Consume)));

        // 로그

        string order_type = "consumePurchaseFailedEvent";
        string msg = error;
        StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendOrderLog(AfGlobalData.Instance.m_kCharInfo.m_UID, order_type, msg, _sku.productId, _jewelCount, _platform));

    }

    #region 젬구입( Prime31 )
    //젬 상품구매 시작(안드로이드)
    public void SendBuyJewelPrime31(string pos, int buyJewelIndex, string payload)
    {

        // Loading is shown first; the method then either starts a store purchase or sends an error
        // report to the server.
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading();

        // Stored for the later purchase and consume handlers, which send them with their reports.
        _orderPos = pos;
        _jewelIndex = buyJewelIndex;

        string purchaseID = string.Empty;
        string price = "0";
        string errorMsg = string.Empty;

        // Three outcomes. A table entry whose product is in _skus starts the purchase and returns;
        // otherwise errorMsg says what was missing (the table entry, the product in _skus, or any
        // SKUs at all) and is reported below.
        AfJewelData jewelData = AfGlobalData.Instance.m_kShopDataTable.GetJewelData(buyJewelIndex);

        if (jewelData != null)
        {

            _jewelCount = jewelData.jewel;
            // The table's gold value is sent as the price only in the error report; a purchase
            // that starts uses the SKU's store price instead.
            price = jewelData.gold.ToString();
            purchaseID = jewelData.productID;

            if (_skus != null && _skus.Count > 0)
            {

                // Compares with string.Equals, an exact ordinal match on product ID; with
                // duplicates the first match is used.
                int index = _skus.FindIndex(r => r.productId.Equals(jewelData.productID));

                if (index >= 0)
                {

                    _sku = _skus[index];

                    // The payload travels with the purchase and comes back as its developer
                    // payload, which RetBuyJewelPrime31Purchase sends for checking.
                    GoogleIAB.purchaseProduct(_sku.productId, payload);

                    //로그
                    int count = 1;
                    string orderType = "purchaseProduct";
                    string purchaseMsg = payload;
                    StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendOrderLog(AfGlobalData.Instance.m_kCharInfo.m_UID, orderType, purchaseMsg, _sku.productId, count, _platform));

                    // Returning here skips the error report below.
                    return;
                }

                errorMsg = string.Format("Not found product index");

            }

            else
            {
                errorMsg = string.Format("received total products:0");
            }

        }

        else
        {
            errorMsg = string.Format("Not found client jewelData:{0}", buyJewelIndex);
        }

        // Uses buyJewelIndex and pos directly; _jewelCount keeps its previous value when no table
        // entry was found.
        StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendBuyJewelPrime31Error(AfGlobalData.Instance.m_kCharInfo.m_UID, buyJewelIndex, purchaseID, pos, string.Empty, price, _jewelCount, string.Empty, string.Empty, string.Empty, errorMsg, new Protocall.RecvFuncXML(RetBuyJewelPrime31Purchase)));

        // 로그

        string order_type = "purchaseProduct";
        string msg = errorMsg;
        StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendOrderLog(AfGlobalData.Instance.m_kCharInfo.m_UID, order_type, msg, purchaseID, 0, _platform));


    }

    // 구글 인앱 : 젬구입 시작
    private void RetBuyJewelPrime31Purchase(string JBoyData)

    {
        // A ret value of 1 means the server accepted the report.
        JsonTree rootValue = JsonTree.ReadTree(JBoyData);
        JsonObject jRetObject = rootValue.AsObject;
        int result = (int)jRetObject["ret"].AsNumber;

        if (result == 1)
        {

            // With a selected SKU, the purchase goes on to the payload check handled by
            // RetAndroidIABPayloadCheck; without one, the flow ends here.
            if (_sku != null)
            {

                StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendReqAndroidIABPayloadCheck(AfGlobalData.Instance.m_kCharInfo.m_UID, _purchase.developerPayload, _purchase.productId, new Protocall.RecvFuncXML(RetAndroidIABPayloadCheck)));
    
            }

            else
            {

                HideProtocalLodingAndExit();

            }

            // 로그
            int count = 1;
            string order_type = "RetBuyJewelPrime31Purchase - success";
            string msg = "Success";
            StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendOrderLog(AfGlobalData.Instance.m_kCharInfo.m_UID, order_type, msg, string.Empty, count, _platform));

        }

        else
        {
            // Output string 10258 is the default message, replaced by the server's reason when the
            // reply carries one as a string.
            string errorMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString(10258);

            if (jRetObject.Contains("reason") && jRetObject["reason"].IsString == true)
            {
                errorMsg = (string)jRetObject["reason"].AsString;
            }

            HideProtocalLodingAndExit();
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(errorMsg);

            // 로그
            int count = 1;
            string order_type = "RetBuyJewelPrime31Purchase - fail";
            string msg = errorMsg;
            StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendOrderLog(AfGlobalData.Instance.m_kCharInfo.m_UID, order_type, msg, string.Empty, count, _platform));
        }

    }

    // 구글 인앱 : 스토어 데이터 페이로드 체크
    private void RetAndroidIABPayloadCheck(string JBoyData)
    {
        // A ret value of 1 means the check passed; anything else ends the flow with the server's
        // reason or "error".
        JsonTree rootValue = JsonTree.ReadTree(JBoyData);
        JsonObject jRetObject = rootValue.AsObject;
        int result = (int)jRetObject["ret"].AsNumber;

        if (result == 1)
        {

            //성공

            //젬 상품구매 완료
            List<string> pId = new List<string>();
            // Queries only the bought product; its success handler consumes the purchase, and the
            // consume reply leads to the server granting the jewels.
            pId.Add(_sku.productId);
            GoogleIAB.queryInventory(pId.Select(i => i.ToString()).ToArray());
            StartCoroutine(WaitForQueryInventory());

            // The exit delegate runs now, before the query and consume replies arrive.
            if (_exitDelegate != null)
            {
                _exitDelegate();
            }


        }

        else
        {

            string errorMsg = "error";

            if (jRetObject.Contains("reason") && jRetObject["reason"].IsString == true)
            {
                errorMsg = (string)jRetObject["reason"].AsString;
            }

            HideProtocalLodingAndExit();
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(errorMsg);
        }


    }

    // 구글 인앱... 젬구입 실패(젬 상품 소모)
    private void RetBuyJewelPrime31Consume(string JBoyData)
    {
        // Handles the server reply to a consume report, success or failure; jewelCount stays 0
        // unless the reply has a numeric jewel field, and that value is what the log sends.
        JsonTree rootValue = JsonTree.ReadTree(JBoyData);
        JsonObject jRetObject = rootValue.AsObject;
        int jewelCount = 0;
        int result = (int)jRetObject["ret"].AsNumber;

        if (result == 1)
        {
            if (jRetObject.Contains("jewel") && jRetObject["jewel"].IsNumber == true)
            {

                jewelCount = (int)jRetObject["jewel"].AsNumber;
                // The server's value replaces the local jewel total instead of being added to it.
                AfGlobalData.Instance.m_kCharInfo.m_iJewel = jewelCount;

                // The jewel change effect plays only when a LobbyLogic object with an AfLobbyLogic
                // component is in the scene; otherwise only the stored total changes.
                GameObject lobbyObject = GameObject.Find("LobbyLogic");
                AfLobbyLogic _lobbyLogic = lobbyObject != null ? lobbyObject.GetComponent<AfLobbyLogic>() : null;

                if (_lobbyLogic)
                {
                    StartCoroutine(_lobbyLogic.m_kDialogCharInfo.ShowEffectChangeJewel(0.5f, AfGlobalData.Instance.m_kCharInfo.m_iJewel));
                }


            }

            HideProtocalLodingAndExit();

            // A success reply can still carry a reason, shown only when it is non-empty.
            if (jRetObject.Contains("reason") && jRetObject["reason"].IsString == true)
            {

                string errorMsg = (string)jRetObject["reason"].AsString;

                if (string.IsNullOrEmpty(errorMsg) == false)
                {

                    MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(errorMsg);
                }
            }

            // 로그 

            string order_type = "consumeProductSuccess";
            string msg = "Success";
            StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendOrderLog(AfGlobalData.Instance.m_kCharInfo.m_UID, order_type, msg, string.Empty, jewelCount, _platform));
        }

        else
        {
            string errorMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString(10258);

            if (jRetObject.Contains("reason") && jRetObject["reason"].IsString == true)
            {
                errorMsg = (string)jRetObject["reason"].AsString;
            }

            HideProtocalLodingAndExit();

            if (string.IsNullOrEmpty(errorMsg) == false)
            {

                MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(errorMsg);
            }

            // 로그
            string order_type = "consumeProductFail";
            string msg = errorMsg;
            StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendOrderLog(AfGlobalData.Instance.m_kCharInfo.m_UID, order_type, msg, string.Empty, jewelCount, _platform));
        }
    }
    #endregion


    // 구글 인앱 제품리스트 가져오기 (요청 1-1)
    void RequestAndroidInventoryAll() {
        // Queries the store for every product ID in the shop jewel table, and an empty table ends
        // the flow instead; if m_kShopDataTable is null, nothing is requested or logged.
        List<string> productIDList = new List<string> ();

        if (AfGlobalData.Instance.m_kShopDataTable != null) {

            string requestType = "requestQueryInventory";
            Dictionary<int, AfJewelData> iapDataMap = AfGlobalData.Instance.m_kShopDataTable.GetJewelDataMap ();

            foreach (KeyValuePair<int, AfJewelData> iapPair in iapDataMap) {
                AfJewelData iapData = iapPair.Value;
                // Duplicate product IDs in the table are passed on unchanged.
                productIDList.Add (iapData.productID);
            }

            if (productIDList.Count > 0) {
                string[] pId = productIDList.Select (i => i.ToString ()).ToArray ();
                GoogleIAB.queryInventory (pId);
                // Waits up to 10 seconds for the inventory reply before ending the flow.
                StartCoroutine (WaitForQueryInventory ());

                // 로그
                string msg = "success";
                StartCoroutine (AfGlobalData.Instance.g_afNetWork.SendOrderLog (AfGlobalData.Instance.m_kCharInfo.m_UID, requestType, msg, string.Empty, 0, _platform));

            } else {

                HideProtocalLodingAndExit ();

                //로그
                string msg = "failed";
                StartCoroutine (AfGlobalData.Instance.g_afNetWork.SendOrderLog (AfGlobalData.Instance.m_kCharInfo.m_UID, requestType, msg, string.Empty, 0, _platform));

            }
        }
    }

    // 구글 인앱 제품리스트 가져오기 (요청 2-1)
    public void RequestAndroidInventory(int jewelIndex)
    {

        // Works like RequestAndroidInventoryAll but for the one product at jewelIndex; a missing
        // table entry ends the flow.
        List<string> productIDList = new List<string>();

        if (AfGlobalData.Instance.m_kShopDataTable != null)
        {

            string requestType = "requestQueryInventory";
            AfJewelData jewelData = AfGlobalData.Instance.m_kShopDataTable.GetJewelData(jewelIndex);

            if (jewelData != null)
            {

                productIDList.Add(jewelData.productID);

                string[] pId = productIDList.Select(i => i.ToString()).ToArray();
                GoogleIAB.queryInventory(pId);
                StartCoroutine(WaitForQueryInventory());

                // 로그
                string msg = "success";
                StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendOrderLog(AfGlobalData.Instance.m_kCharInfo.m_UID, requestType, msg, string.Empty, 0, _platform));

            }

            else
            {

                HideProtocalLodingAndExit();

                //로그
                string msg = "failed";
                StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendOrderLog(AfGlobalData.Instance.m_kCharInfo.m_UID, requestType, msg, string.Empty, 0, _platform));

            }
        }

    }




    //결제시 로딩창이 제대로 제어가 안되서 강제로 제어하는 함수입니다
    void HideProtocalLodingAndExit()
    {

        // The delegate is not cleared, so every call invokes it again.
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

        if (_exitDelegate != null)
        {
            _exitDelegate();
        }

    }

    //연결 대기
    public IEnumerator WaitForBillingSupported(string licenseKey, ExitFunc _delegate)
    {
        // The callback is stored before init so that an early plugin reply can already call it.
        _exitDelegate = _delegate; // 델리게이트 연결

        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading();
        // The plugin answers with billingSupportedEvent or billingNotSupportedEvent.
        GoogleIAB.init(licenseKey);

        float start = Time.time;

        // The flag is checked once after each one-second wait, so the 5 second limit is noticed at
        // the first check at or past it; both WaitForSeconds and Time.time follow the time scale.
        while (!_billingEvent)
        {
            yield return new WaitForSeconds(1.0f);

            if (Time.time >= start + 5.0f)
            {
                HideProtocalLodingAndExit();
                break;
            }

        }

    }

    //결제 준비 대기(잔여 물품확인 응답 대기)
    public IEnumerator WaitForQueryInventory()
    {
        // Same polling as WaitForBillingSupported, with a 10 second limit.
        float start = Time.time;

        while (!_queryInventory)
        {
            yield return new WaitForSeconds(1.0f);

            if (Time.time >= start + 10.0f)
            {
                HideProtocalLodingAndExit();
                break;
            }

        }

    }

    //결제 잔여물품 처리 대기(잔여 물품 식별후 결제진행)
    public IEnumerator WaitForConsumePurchase()
    {
        // Same polling for the first consume reply, with a 10 second limit.
        float start = Time.time;

        while (!_consumeEvent)
        {
            yield return new WaitForSeconds(1.0f);

            if (Time.time >= start + 10.0f)
            {
                HideProtocalLodingAndExit();
                break;
            }

        }

    }

    /// <summary>
    /// Replaces the callback used by HideProtocalLodingAndExit and the payload check; null turns it
    /// off.
    /// </summary>
    public void SetExitDeletgate(ExitFunc _delegate)
    {
        _exitDelegate = _delegate;
    }

}
