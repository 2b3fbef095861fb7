// Stand-in for the spreadsheet web service (an Apps Script web app that can't be had here): a small
// HTTP server on 127.0.0.1 that answers GET ?ssid=&sheet=&pass=&device=&action=GetData with the
// sheet as a JSON array of row objects (header cell -> value, numbers as JSON numbers), read from
// <data folder>/<ssid>/<sheet>.csv. A wrong password, action or unknown sheet gets
// {"error": "..."} instead.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace StandIn
{
	public sealed class SheetService
	{
		private readonly string dataFolder;
		private readonly string password;
		private readonly HttpListener listener = new HttpListener();

		public SheetService(string dataFolder, string password, int port)
		{
			this.dataFolder = dataFolder;
			this.password = password;
			Url = "http://127.0.0.1:" + port + "/exec";
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public string Url { get; private set; }

		public void Start()
		{
			listener.Start();
			Thread thread = new Thread(serve);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		private void serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (HttpListenerException)
				{
					return;
				}
				catch (System.ObjectDisposedException)
				{
					return;
				}
				byte[] body = Encoding.UTF8.GetBytes(Answer(context.Request.QueryString["ssid"], context.Request.QueryString["sheet"], context.Request.QueryString["pass"], context.Request.QueryString["action"]));
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		private string Answer(string spreadsheetId, string sheet, string pass, string action)
		{
			if (pass != password)
			{
				return error("Wrong password");
			}
			if (action != "GetData")
			{
				return error("Unknown action " + action);
			}
			string file = Path.Combine(dataFolder, spreadsheetId ?? string.Empty, (sheet ?? string.Empty) + ".csv");
			if (string.IsNullOrEmpty(spreadsheetId) || string.IsNullOrEmpty(sheet) || !File.Exists(file))
			{
				return error("Unknown sheet " + sheet);
			}
			string[] lines = File.ReadAllLines(file);
			List<string> header = splitCsv(lines[0]);
			StringBuilder sb = new StringBuilder("[");
			for (int row = 1; row < lines.Length; row++)
			{
				if (lines[row].Trim().Length == 0)
				{
					continue;
				}
				List<string> cells = splitCsv(lines[row]);
				sb.Append(sb.Length > 1 ? ",{" : "{");
				for (int column = 0; column < header.Count; column++)
				{
					string cell = column < cells.Count ? cells[column] : string.Empty;
					double number;
					sb.Append(column > 0 ? "," : "").Append(quote(header[column])).Append(':');
					sb.Append(double.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number.ToString("R", CultureInfo.InvariantCulture) : quote(cell));
				}
				sb.Append('}');
			}
			return sb.Append(']').ToString();
		}

		private static string error(string message)
		{
			return "{\"error\":" + quote(message) + "}";
		}

		private static string quote(string s)
		{
			StringBuilder sb = new StringBuilder("\"");
			foreach (char c in s)
			{
				if (c == '"' || c == '\\')
				{
					sb.Append('\\').Append(c);
				}
				else if (c < ' ')
				{
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.Append('"').ToString();
		}

		/// <summary>One CSV line: cells split by commas; a quoted cell may hold commas and doubled quotes.</summary>
		private static List<string> splitCsv(string line)
		{
			List<string> cells = new List<string>();
			StringBuilder cell = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
				{
					cell.Append('"');
					i++;
				}
				else if (c == '"')
				{
					quoted = !quoted;
				}
				else if (c == ',' && !quoted)
				{
					cells.Add(cell.ToString());
					cell.Clear();
				}
				else
				{
					cell.Append(c);
				}
			}
			cells.Add(cell.ToString());
			return cells;
		}
	}
}
