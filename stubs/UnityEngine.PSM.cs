// Stand-in for the PlayStation Mobile billing service (UnityEngine.PSM). Billing is not rebuilt: the store
// offers one durable product, the full version, not bought. Each dialog finishes on the next frame; product
// and ticket info complete with OK, and a purchase answers unpaid (Canceled, the ticket stays invalid).
// Only a test's own call to SetTicketForTest may mark a ticket paid.
using System.Collections.Generic;
using UnityEngine.PSM.Environment;

namespace UnityEngine.PSM.Environment
{
	public enum CommonDialogState { None, Running, Finished }
	public enum CommonDialogResult { OK, Canceled, Error }
}

namespace UnityEngine.PSM.Services
{
	public enum InAppPurchaseTicketType { Normal, Durable, Consumable }
	public enum InAppPurchaseCommand { Unused, Purchase, Consume }

	public class InAppPurchaseProduct
	{
		internal string price;
		public string Label { get; internal set; }
		public string Name { get; internal set; }
		public InAppPurchaseTicketType TicketType { get; internal set; }
		public string Price { get { return price; } }
		public bool IsTicketValid { get { return InAppPurchaseDialog.paid.Contains(Label); } }
		public int ConsumableTicketCount { get { return 0; } }
	}

	public class InAppPurchaseProductList
	{
		internal readonly List<InAppPurchaseProduct> products = new List<InAppPurchaseProduct>();
		public int Count { get { return products.Count; } }
		public InAppPurchaseProduct this[int index] { get { return products[index]; } }
		public InAppPurchaseProduct this[string label] { get { return products.Find(p => p.Label == label); } }
	}

	public class InAppPurchaseDialog
	{
		internal static readonly HashSet<string> paid = new HashSet<string>();
		int busyFrame = -1;

		public InAppPurchaseDialog()
		{
			ProductList = new InAppPurchaseProductList();
			ProductList.products.Add(new InAppPurchaseProduct { Label = "FullVersion", Name = "Full version", TicketType = InAppPurchaseTicketType.Durable, price = "-" });
		}

		// For tests only: marks a product's ticket paid or unpaid.
		public static void SetTicketForTest(string label, bool valid)
		{
			if (valid) paid.Add(label);
			else paid.Remove(label);
		}

		public InAppPurchaseProductList ProductList { get; private set; }
		public CommonDialogState State
		{
			get { return busyFrame < 0 ? CommonDialogState.None : Time.frameCount > busyFrame ? CommonDialogState.Finished : CommonDialogState.Running; }
		}
		public CommonDialogResult Result { get; private set; }
		public bool IsProductInfoComplete { get; private set; }
		public bool IsTicketInfoComplete { get; private set; }

		void Begin(CommonDialogResult result)
		{
			busyFrame = Time.frameCount;
			Result = result;
		}
		public void GetProductInfo(string[] labels)
		{
			Begin(CommonDialogResult.OK);
			ProductList.products[0].price = "$4.99";
			IsProductInfoComplete = true;
		}
		public void GetTicketInfo()
		{
			Begin(CommonDialogResult.OK);
			IsTicketInfoComplete = true;
		}
		public void Purchase(string label) { Begin(CommonDialogResult.Canceled); }
	}
}
