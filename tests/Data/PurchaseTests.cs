/*
 * Checks that opening the in-app store without its key fails cleanly. A fresh local database is
 * opened under a unique temporary data path, then the shop's open request is driven until its end
 * callback fires. It must end with the open-failure code, the store not opened and no pending
 * purchases.
 */
using System;
using System.IO;
using aeLocalDb;
using UnityEngine;
using Xunit;

namespace Tests.Data
{
	[Collection("Data")]
	public class PurchaseTests
	{
		[Fact]
		public void OpeningWithoutTheStoreKeyEndsAsTheOpenFailureAndBuysNothing()
		{
			EngineLoop.PersistentDataPath = Path.Combine(Path.GetTempPath(), "purchase-tests-" + Guid.NewGuid().ToString("N"));
			Assert.True(aeLocalDbManager.GetInstance().OpenDB(true));
			// the request the shop's open flow makes (title login, shop menu)
			AppMenuPurchaseOpenBase open = new AppMenuPurchaseOpenBase();
			bool ended = false;
			Assert.True(open.Request(() => ended = true, false));
			// Each pass steps the purchase manager and then one engine frame; the cap of 30 makes
			// a flow that never ends fail the assertion below instead of hanging.
			for (int i = 0; i < 30 && !ended; i++) {
				AppPurchaseManager.GetInstance().Execution();
				EngineLoop.RunFrame();
			}
			Assert.True(ended);
			Assert.Equal(aeHttpResult.eCode.INNER_RES_PURCHASE_OPEN_FAILED.ToString(), open.GetErrCode());
			Assert.False(AppPurchaseManager.GetInstance().IsOpened());
			Assert.Empty(AppNetDataContainer.GetInstance().GetTmpPurchaseList());
		}
	}
}
