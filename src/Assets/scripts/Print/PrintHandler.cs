/*
 * Game-facing printing layer. Before each receipt it checks the retailer's flag for that receipt
 * type, then fills in the brand name, retailer code and logo location from static runtime data and
 * hands the rest to AndroidPrintWrapper. It also supplies the printer callbacks: onState, onError
 * and onEvent keep Static_PrinterVariable.IsConnected and HasError current and show each change in
 * popupMsg, and the wrapper reads those flags before printing or connecting. Start must run before
 * any other method, since it creates the wrapper and registers these callbacks.
 */
using Assets.scripts.Utility;
using static Models.TicketPost_Request;
using Newtonsoft.Json;
using Static;
using Static_Printer;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.scripts.Print
{
	public class PrintHandler : MonoBehaviour
	{
		[SerializeField]
		public popupScript popupMsg;

		private AndroidPrintWrapper androidPrintWrapper;

		private void Start()
		{
			androidPrintWrapper = new AndroidPrintWrapper();
			androidPrintWrapper.Init(onState, onError, onEvent);
		}

		public void PrintTicket(string drawName, int gameID, DateTime drawTime, DateTime TicketTime, decimal totalPoint, List<TicketDetails> Details, string barcode, bool Duplicate, bool DoubleRow)
		{
			if (!Static.Static_RuntimeVariable.Retailer_Data.IsPrintTicket)
			{
				return;
			}
			// Turns each TicketDetails into a PrintItems with its point as text, the form the
			// wrapper lays out in the details section.
			var _details = Details.Select(x => new PrintItems() { Item = x.Item, Point = x.Point.ToString() }).ToList();
			// The retailer code fills the wrapper's terminal name slot here, as it does for
			// cancels, claims and reports.
			androidPrintWrapper.PrintTicket(Static.Static_BrandVariable.BrandName, Static.Static_RuntimeVariable.Retailer_Data.Code, drawName, gameID, drawTime, TicketTime, totalPoint, _details, barcode, Static.Static_BrandVariable.PrintLogoLocation, Duplicate, DoubleRow);
		}

		public void PrintCancel(string drawName, int ticketID, int gameID, DateTime drawtime, decimal playPoint, DateTime cancelTime)
		{
			if (!Static.Static_RuntimeVariable.Retailer_Data.IsPrintCancel)
			{
				return;
			}

			androidPrintWrapper.PrintCancel(Static.Static_BrandVariable.BrandName, Static.Static_RuntimeVariable.Retailer_Data.Code, drawName, ticketID, gameID, drawtime, playPoint, cancelTime, Static.Static_BrandVariable.PrintLogoLocation);
		}

		public void PrintClaim(string drawName, int ticketID, int gameID, DateTime drawtime, decimal playPoint, decimal claimPoint, DateTime ClaimTime)
		{
			if (!Static.Static_RuntimeVariable.Retailer_Data.IsPrintClaim)
			{
				return;
			}

			androidPrintWrapper.PrintClaim(Static.Static_BrandVariable.BrandName, Static.Static_RuntimeVariable.Retailer_Data.Code, drawName, ticketID, gameID, drawtime, playPoint, claimPoint, ClaimTime, Static.Static_BrandVariable.PrintLogoLocation);
		}

		public void PrintReport(string retailerName, DateTime reportDateFrom, DateTime reportDateTo, decimal totalSalePoint, decimal totalClaimPoint, decimal totalCommiPoint, decimal totalBonusPoint, decimal totalNTP, DateTime reportTime)
		{
			// Reports have no retailer print flag to check here, unlike the three receipt types.
			androidPrintWrapper.PrintSaleReport(Static.Static_BrandVariable.BrandName, Static.Static_RuntimeVariable.Retailer_Data.Code, retailerName, reportDateFrom, reportDateTo, totalSalePoint, totalClaimPoint, totalCommiPoint, totalBonusPoint, totalNTP, reportTime, Static.Static_BrandVariable.PrintLogoLocation);
		}

		public Dictionary<string, string> PrinterList()
		{
			return androidPrintWrapper.PrinterList();
		}

		public void SavePrinterAddress(string printerAddress, string printerName)
		{
			// SavePrinterAddress has already dropped the Java object, so Destroy's access rebuilds
			// one before destroying it and clears both flags. Init then builds the instance that
			// stays in use, with a fresh proxy. Because HasError was cleared, ConnectPrinter goes
			// ahead with the new address.
			androidPrintWrapper.SavePrinterAddress(printerAddress, printerName);

			androidPrintWrapper.Destroy();
			androidPrintWrapper.Init(onState, onError, onEvent);
			androidPrintWrapper.ConnectPrinter();
		}

		public void TestPrint()
		{
			androidPrintWrapper.TestPrint(Static_BrandVariable.BrandName);
		}

		public void ConnectPrinter()
		{
			// Does nothing when already connected, and warns the user instead of connecting when
			// no printer address has been saved.
			if (Static_PrinterVariable.IsConnected)
			{
				return;
			}

			string address = string.Empty;
			if (ZPlayerPrefs.HasKey(Static_FixedVariable.key_PrinterAddress))
			{
				address = ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterAddress);
			}

			if (string.IsNullOrEmpty(address))
			{
				popupMsg.ShowPopup(Static_FixedVariable.Message_PrinterNotSelected, ErrorSeverity.Warning, false);
				return;
			}

			androidPrintWrapper.ConnectPrinter();
		}

		#region android callbacks

		public void onState(int state)
		{
			// A connect in any of the three modes marks the printer connected and clears an
			// earlier error; state codes other than these connects and disconnects are ignored.
			if (state == Static_PrinterVariable.BT_STATE_CONNECTED || state == Static_PrinterVariable.USB_STATE_CONNECTED || state == Static_PrinterVariable.WIFI_STATE_CONNECTED)
			{
				Static_PrinterVariable.IsConnected = true;
				Static_PrinterVariable.HasError = false;
				popupMsg.ShowPopup(Static_PrinterVariable.StatusByCode(state), ErrorSeverity.Success, false);
			}
			if (state == Static_PrinterVariable.BT_STATE_DISCONNECTED || state == Static_PrinterVariable.USB_STATE_DISCONNECTED || state == Static_PrinterVariable.WIFI_STATE_DISCONNECTED)
			{
				Static_PrinterVariable.IsConnected = false;
				Static_PrinterVariable.HasError = false;
				popupMsg.ShowPopup(Static_PrinterVariable.StatusByCode(state), ErrorSeverity.Danger, false);
			}
		}

		public void onError(int errorCode)
		{
			// Setting HasError blocks the wrapper's ConnectPrinter until a connect or disconnect
			// state, or Destroy, clears it.
			Static_PrinterVariable.HasError = true;
			popupMsg.ShowPopup(Static_PrinterVariable.ErrorByCode(errorCode), ErrorSeverity.Danger, false);
		}

		public void onEvent(PrinterEvent printerEvent)
		{
			// The event's code is its Event field.
			int code = printerEvent.Event;
			// Only CONTEXT_ERROR events are acted on, and that event code is looked up as an error
			// message.
			if (code == Static_PrinterVariable.CONTEXT_ERROR)
			{
				Static_PrinterVariable.HasError = true;
				popupMsg.ShowPopup(Static_PrinterVariable.ErrorByCode(code), ErrorSeverity.Danger, false);
			}
		}

		#endregion android callbacks
	}
}
