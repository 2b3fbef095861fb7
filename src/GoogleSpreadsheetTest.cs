/*
 * Requests data from two spreadsheet components at start and logs each returned array as
 * pretty-printed JSON.
 */
using UnityEngine;
using AlleTro;
using NiceJson;

public class GoogleSpreadsheetTest : MonoBehaviour
{
	public GoogleSpreadsheet gss1;
	
	private void Start()
	{	
		Debug.Log("Requesting data gss1...");
		gss1.GetData(delegate(JsonArray jsonArray)
		{
			Debug.Log("gss1:\n" + jsonArray.ToJsonPrettyPrintString());
		});

		// Finds or creates the named object with the component; setting worksheetName fills the
		// first worksheetNames entry, which GetData then uses.
		GoogleSpreadsheet gss2 = GoogleSpreadsheet.GetInstance("GoogleSpreadsheetsTest2");
		gss2.webServiceUrl = "https://script.google.com/macros/s/YOUR_SCRIPT_ID/exec";
		gss2.spreadsheetId = "YOUR_SPREADSHEET_ID";
		gss2.worksheetName = "Leaf2";

		Debug.Log("Requesting data gss2...");
		gss2.GetData(delegate(JsonArray jsonArray)
		{
			Debug.Log("gss2-nocache:\n" + jsonArray.ToJsonPrettyPrintString());
		});
	}
}
