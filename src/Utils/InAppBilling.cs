/*
 * Wraps the UM in-app purchase manager behind one shared instance that connects billing, starts
 * purchases and turns a successful purchase into a server request that credits an amount. A
 * purchase runs from TryBuy to OnPurchaseFlowFinishedAction to OnTransactionComplite. That step
 * stores the receipt in PlayerPrefs and calls Rc.Instance.TryBuyMoney. Only when the server
 * reports success does it consume the product, clear the "inapp" flag and log the purchase to
 * Answers. The "BeginTransaction" PlayerPrefs flag lets RestoreIfNeed ask the store to restore
 * purchases after a purchase was started.
 */
using UnityEngine;
using System.Collections.Generic;
using MMO.Client.Unity;
using MMO.Client.Unity.Reseption;
using Fabric.Answers;

namespace Utils{
	public class InAppBilling {
		private static InAppBilling s_app = new InAppBilling();

		/// <summary>
		/// Raised from OnBillingConnectFinishedAction with whether the billing connection
		/// succeeded.
		/// </summary>
		public System.Action<bool> OnInitComplite;
		public System.Action<MMO.Common.IOperationHandler> OnOperationComplete;

		protected InAppBilling(){
		}

		public static InAppBilling Instance{
			get{
				return s_app;
			}
		}

		public bool Inited{
			get{
				return UM_InAppPurchaseManager.Instance.IsInited;
			}
		}

		/// <summary>
		/// Does nothing when billing is already initialized, so OnInitComplite is not raised in
		/// that case.
		/// </summary>
		public void Init(){
			if(!UM_InAppPurchaseManager.Instance.IsInited){
				UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnBillingConnectFinishedAction;
				UM_InAppPurchaseManager.Instance.Init();
			}

		}
		
		
		public void OnTransactionComplite(InAppTransaction transaction){
			
			if(transaction.success){
				// Any product id not listed below leaves count at 0. For example,
				// "ios.cube.mediumbox" matches only the second test and yields 1200.
				int count = 0;
				if(transaction.productId == "cube.smallbox" || transaction.productId == "ios.cube.smallbox"){
					count = 500;
				}
				if(transaction.productId == "cube.mediumbox" || transaction.productId == "ios.cube.mediumbox"){
					count = 1200;
				}
				if(transaction.productId == "cube.bigbox" || transaction.productId == "ios.cube.bigbox"){
					count = 2500;
				}
				if(transaction.productId == "cube.ultrabox"){
					count = 10000;
				}
				if(transaction.productId == "starter_pack"){
					count = 777;
				}
				Debug.Log("$$$$$$$$$$$$$  Rc.Instance.TryBuyMoney " + count);

				// The receipt is written before the server call so it stays stored if no response
				// arrives. "inapp" is reset to 0 only after the server confirms.
				PlayerPrefs.SetInt("inapp", 1);
				PlayerPrefs.SetString("transaction.productId", transaction.productId);
				PlayerPrefs.SetString("transaction.signature", transaction.signature);
				PlayerPrefs.SetString("transaction.orderId", transaction.orderId);
				PlayerPrefs.Save();
				
				Rc.Instance.TryBuyMoney(count, transaction.orderId, transaction.signature, (MMO.Common.IOperationHandler handler, MMO.Common.EOpRet retCode) => {
					// The handler is cast to the BuyGolds handler. If the server reports failure,
					// the product is not consumed and "inapp" stays 1.
					if((handler as MMO.Client.Unity.Operations.Cl2Sv_BuyGolds.Handler).Response.m_bSuccess){
					    Consume(transaction);

                        PlayerPrefs.SetInt("inapp", 0);
                        PlayerPrefs.Save();

						if(OnOperationComplete != null)OnOperationComplete(handler);
						
						var infoParams = new Dictionary<string, object>();
						// The empty catch lets the purchase still be logged with whatever fields
						// were added before a read threw.
						try{
							infoParams.Add("userName", Reseption.RcClient.Instance.Rc.UserName);
							infoParams.Add("xp", Reseption.RcClient.Instance.Rc.Xp);
							infoParams.Add("createTime", Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime);
						}catch{}
						var product =  UM_InAppPurchaseManager.Instance.GetProductById(transaction.productId);
						Answers.LogPurchase ((decimal)product.ActualPriceValue, product.CurrencyCode, transaction.success, product.id, null, product.id, infoParams);
					}
					return;
				});
				
			}
			
		}
		
		/// <summary>
		/// "BeginTransaction" stays 1 until RestoreIfNeed clears it. The result handler subscribed
		/// here removes itself after its first call.
		/// </summary>
		public void TryBuy(string id){
			PlayerPrefs.SetInt("BeginTransaction", 1);
			PlayerPrefs.Save();
			
			UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
			UM_InAppPurchaseManager.Instance.Purchase(id);
		}
		
		
		
		
		/// <summary>
		/// True when the Android inventory holds any purchase at all, whatever its SKU.
		/// </summary>
		public static bool  IsVipUser(){
			return AndroidInAppPurchaseManager.Instance.Inventory.Purchases.Count > 0;
		}
		
		/// <summary>
		/// Rebuilds a transaction from the first inventory purchase whose SKU matches and sends it
		/// through the same server path. Nothing happens when none matches.
		/// </summary>
		public void ComplitePurchase(string id){
			foreach(GooglePurchaseTemplate pc in AndroidInAppPurchaseManager.Instance.Inventory.Purchases) {
				if(pc.SKU == id){
					
					InAppTransaction trans = new InAppTransaction();
					trans.success = true;
					trans.productId = id;
					trans.signature = pc.signature;
					trans.orderId =  pc.orderId;
					OnTransactionComplite(trans);
					break;
				}
			}
			
		}
		
		
		public void RestoreIfNeed(){
			if(PlayerPrefs.GetInt("BeginTransaction", 0) == 1){
				RestorePushes();
				PlayerPrefs.SetInt("BeginTransaction", 0);
				PlayerPrefs.Save();
			}
		}
		
		public bool IsProductPurchased(string id){
			return UM_InAppPurchaseManager.Instance.IsProductPurchased(id);
		}
		
		public void RestorePushes(){
			UM_InAppPurchaseManager.Instance.RestorePurchases();
		}
		
		/// <summary>
		/// Finds the UM product for the transaction and consumes its Android SKU. An unknown
		/// product id consumes nothing.
		/// </summary>
		public  void Consume(InAppTransaction transaction){
			foreach(UM_InAppProduct product in UM_InAppPurchaseManager.Instance.InAppProducts) {
				if(product.id == transaction.productId){
					AndroidInAppPurchaseManager.Instance.Consume(product.AndroidTemplate.SKU);
					break;
				}
			}
		}
		
		
		/// <summary>
		/// Falls back to the literal "Buy" when no product has this id.
		/// </summary>
		public string GetPriceStr(string id){
			UM_InAppProduct product = UM_InAppPurchaseManager.Instance.GetProductById(id);
			if(product != null){
				return product.LocalizedPrice;
			}
			
			return "Buy";
		}

		
		/// <summary>
		/// Unsubscribing first means each TryBuy subscription receives exactly one result. The
		/// signature and orderId are taken from the Google purchase info.
		/// </summary>
		private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)	{
			UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;
			
			if(result.isSuccess) {
				InAppTransaction trans = new InAppTransaction();
				trans.success = result.isSuccess;
				trans.productId = result.product.id;
				trans.signature = result.Google_PurchaseInfo.signature;
				trans.orderId =  result.Google_PurchaseInfo.orderId;
				OnTransactionComplite(trans);
				
				Debug.Log("Product " + result.product.id + " purchase Success");
			} else {
				string text = "ERROR: Product " + result.product.id + " purchase Failed (" + result.ResponceCode +" )";
				Debug.Log(text);
			}
			
		}
		
		
		
		
		/// <summary>
		/// Removes itself, so OnInitComplite fires once for each subscribing Init call.
		/// </summary>
		private void OnBillingConnectFinishedAction(UM_BillingConnectionResult result) {
			UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;
			if(result.isSuccess) {
				Debug.Log("InAppBiling - Connected");
			} else {
				Debug.Log("InAppBiling - Failed to connect");
			}


			if(OnInitComplite != null)OnInitComplite(result.isSuccess);
		}
	}
}
