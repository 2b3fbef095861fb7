using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using NiceJson;


#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS || UNITY_WINRT
    using System.Runtime.Serialization.Formatters.Binary;   
#endif

namespace AlleTro
{
	using UnityEngine;
	using System.Collections;

	public class GoogleSpreadsheet : MonoBehaviour
	{
		//
		// constants
		//
	    public static string PASSWORD="YOUR_WEB_SERVICE_PASSWORD";
	    public static bool DEBUG = true;
				
		public static string USER_KEY = "GoogleSpreadsheetsUserId";
		public static string CACHE_FOLDER = "GoogleSpreadSheets";
		public static string LAST_REFRESH_DATE_SUFFIX_KEY = "WorksheetRefreshData";
		public static string EDITOR_DEFAULT_DEVICE_ID = "EditorTestDevice";
		public static string ANDROID_DEFAULT_DEVICE_ID = "AndroidTestDevice";
		public static string IOS_DEFAULT_DEVICE_ID = "IOsTestDevice";
		public static string RESOURCES_FILE_EXTENSION = ".bytes";
		public static string CACHE_FILE_EXTENSION = ".dat";
		
		//
		// public members
		//

		// deprecated, use worksheetNames
		public string worksheetName 
		{
			get { if (worksheetNames != null && worksheetNames.Count > 0) {return worksheetNames[0];} return string.Empty; }
			set {
				if (worksheetNames == null) { 
					worksheetNames = new List<string>();
					worksheetNames.Add(value);
				}
				else {
					if (worksheetNames.Count == 0) { 
						worksheetNames.Add (value);
					}
					else {
						worksheetNames [0] = value;
					}
				}
			}
		}

		public string webServiceUrl = string.Empty;
		public string spreadsheetId  = string.Empty; 
		public List<string> worksheetNames = new List<string>();

		public string editorDeviceId = EDITOR_DEFAULT_DEVICE_ID;  
		public bool cache = true;
		[HideInInspector]
		public int refreshDataFrequency = (int)RefreshFrequency.DAY;

		public delegate void CallBack(JsonArray data);
		public delegate void ErrorCallBack();

		public enum RefreshFrequency
		{
			// Will always request data from the spreadsheet
			ALWAYS = 0,
			// data cache data and requested data again after an hour
			HOUR = 3600,
			// data cache data and requested data again after a day
			DAY = 86400,
			// data cache data and requested data again after a week
			WEEK = 604800,
			// data cache data and requested data again after a month
			MONTH = 2592000,
			// Never requested data again
			NEVER = 2147483646,
			// Custom number of seconds
			CUSTOM = 2147483647
		}

		//
		// methods
		//
		public static GoogleSpreadsheet GetInstance(string instanceName)
		{
			GameObject gameObject = GameObject.Find(instanceName);
			if (gameObject == null)
			{
				gameObject = new GameObject(instanceName);
			
			}
			GoogleSpreadsheet gss = gameObject.GetComponent<GoogleSpreadsheet>();
			if (gss == null) 
			{
				gss = gameObject.AddComponent<GoogleSpreadsheet>();
			}
			return gss;
		}

		public static string GetTempPath()
		{
			string cachePath = System.IO.Path.Combine(Application.temporaryCachePath, CACHE_FOLDER);
			if (!Directory.Exists(cachePath))
			{
				Directory.CreateDirectory(cachePath); 
			}
			return cachePath;
		}

		public static string GetResourcesPath()
		{
			string resourcesPath = System.IO.Path.Combine(System.IO.Path.Combine(Application.dataPath,"Resources"),CACHE_FOLDER);
			return resourcesPath;
		}

		//
		// MonoBehaviour methods
		//
		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		public void GetData(CallBack callBack = null, ErrorCallBack errorCallBack = null, string workSheetName = "")
		{
			Debug.Log("[Googlespreadsheets] device id  : " + GetDeviceId());
			if (CheckIsMustRefreshData(workSheetName))
			{
				GetOnlineData (callBack, delegate() {
					// OnErrorLoadingDataFromServer
					if (cache)
					{
						JsonArray cacheData = GetOfflineData(workSheetName);
						if (cacheData != null) 
						{
							if (callBack != null)
							{
								callBack(cacheData);
							}
						} 
						else 
						{
							LogError ("There has been an error loading cache and resources data");
							if (errorCallBack != null) 
							{
								errorCallBack();
							}
						}
					} 
					else 
					{
						if (errorCallBack != null)
						{
							errorCallBack();
						}
					}
				}, workSheetName);
			} 
			else 
			{
				// dont whant to refresh data
				JsonArray json = GetOfflineData(workSheetName);
				if (json != null)
				{
					if (callBack != null)
					{
						callBack(json);
					}
				} 
				else 
				{
					LogError ("There has been an error loading cache and resources data");
					if (errorCallBack != null) 
					{
						errorCallBack();
					}
				}
			}
		}

		/// <summary>
		/// Gets the offline data.
		/// </summary>
		/// <returns>The offline data.</returns>
		/// <param name="workSheetName">Work sheet name.</param>
		public JsonArray GetOfflineData(string workSheetName = "")
		{
			if (workSheetName == string.Empty && this.worksheetNames.Count > 0) { workSheetName = this.worksheetNames[0];}

			JsonArray json = GetTempData(workSheetName);
			if (json == null)
			{
				json = GetResourcesData(workSheetName); 
			}
			return json;
		}

		/// <summary>
		/// Gets the online data.
		/// </summary>
		/// <returns>The online data.</returns>
		/// <param name="callBack">Call back.</param>
		/// <param name="errorCallBack">Error call back.</param>
		/// <param name="workSheetName">Work sheet name.</param>
		public void GetOnlineData(CallBack callBack = null, ErrorCallBack errorCallBack = null, string workSheetName ="")
		{
			if (workSheetName == string.Empty && this.worksheetNames.Count > 0) { workSheetName = this.worksheetNames[0];}

			StartCoroutine(GetOnlineDataCoroutine(workSheetName, callBack, errorCallBack));
		}

		/// <summary>
		/// Gets the temp data.
		/// </summary>
		/// <returns>The temp data.</returns>
		/// <param name="workSheetName">Worksheet name.</param>
		public JsonArray GetTempData(string workSheetName = "")
		{
			if (workSheetName == string.Empty && this.worksheetNames.Count > 0) { workSheetName = this.worksheetNames[0];}

			JsonArray outputData = null;
			string filePath = Path.Combine(GetTempPath(), this.name + "_" + workSheetName + CACHE_FILE_EXTENSION);
			if (File.Exists(filePath))
			{
				FileStream fs = new FileStream(filePath, FileMode.Open);
				try 
				{
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Binder = new StringOnlyBinder();
					outputData = JsonNode.ParseJsonString((string)formatter.Deserialize(fs)) as JsonArray;
				}
				catch (System.Runtime.Serialization.SerializationException e)
				{
					LogError ("Failed to deserialize. Reason: " + e.Message);
				}
				finally 
				{
					fs.Close();
				}
			}

			return outputData;
		}

		/// <summary>
		/// Gets the resources data.
		/// </summary>
		/// <returns>The resources data.</returns>
		/// <param name="worksheetName">Worksheet name.</param>
		public JsonArray GetResourcesData(string worksheetName = "")
		{
			if (worksheetName == string.Empty && this.worksheetNames.Count > 0) { worksheetName = this.worksheetNames[0];}

			JsonArray outputData = null;
			TextAsset textAsset = Resources.Load(CACHE_FOLDER + "/" + this.name + "_" +  worksheetName) as TextAsset;
			if (textAsset != null) 
			{
				Stream stream = new MemoryStream(textAsset.bytes);
				try 
				{
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Binder = new StringOnlyBinder();
					outputData = JsonNode.ParseJsonString((string)formatter.Deserialize(stream)) as JsonArray;
				}
				catch (System.Runtime.Serialization.SerializationException e)
				{
					LogError ("Failed to deserialize. Reason: " + e.Message);
				}
				finally 
				{
					stream.Close();
				}
			}

			return outputData;
		}

		/// <summary>
		/// Exists the resources data.
		/// </summary>
		/// <returns><c>true</c>, if resources data was existed, <c>false</c> otherwise.</returns>
		/// <param name="worksheetName">Worksheet name.</param>
		private bool ExistResourcesData(string worksheetName)
		{
			UnityEngine.Object resource = Resources.Load(CACHE_FOLDER + "/" + this.name + "_" +  worksheetName);
			return  resource != null;
		}

		/// <summary>
		/// Checks if cache must refresh data.
		/// </summary>
		/// <returns><c>true</c>, if if must refresh data, <c>false</c> otherwise.</returns>
		private bool CheckIsMustRefreshData(string worksheetName = "")
		{
			if (worksheetName == string.Empty && this.worksheetNames.Count > 0) { worksheetName = this.worksheetNames[0];}

			if (!cache || GetWorksheetLastRefreshDate(worksheetName).AddSeconds(refreshDataFrequency) < DateTime.UtcNow || !CheckIfOfflineCacheExist(worksheetName))
			{
				return true;
			} 
			else 
			{
				return false;
			}

		}

		private DateTime GetWorksheetLastRefreshDate(string worksheetName)
		{
			string lastRefreshDateKey = GetLastRefreshDateKey(worksheetName);
			if (PlayerPrefs.HasKey(lastRefreshDateKey)) 
			{
				return DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(lastRefreshDateKey)));
			} 
			else 
			{
				return DateTime.MinValue;
			}
		}

		private bool CheckIfOfflineCacheExist(string worksheetName)
		{
			return ExistTempData(worksheetName) || ExistResourcesData(worksheetName);
		}

		private void SaveWorksheetLastRefreshDate(string worksheetName)
		{
			PlayerPrefs.SetString(GetLastRefreshDateKey(worksheetName), DateTime.UtcNow.ToBinary().ToString());
		}

		private string GetLastRefreshDateKey(string worksheetName)
		{
			return worksheetName + "_" + Application.version + "_" + LAST_REFRESH_DATE_SUFFIX_KEY;
		}

		private IEnumerator GetOnlineDataCoroutine(string worksheetName, CallBack callBack = null, ErrorCallBack errorCallBack = null)
		{
			WWW www = new WWW(GetConnectionUrl(worksheetName)); 
			while (!www.isDone)
			{
				yield return null;
			}

			if (www.isDone && string.IsNullOrEmpty(www.error))
			{
				if (www.text.Length > 0)
				{
					JsonNode arrayNode = JsonNode.ParseJsonString(www.text);
					if (arrayNode != null && typeof(JsonArray) == arrayNode.GetType())
					{
						// JSON PARSED
						JsonArray jsonData = (JsonArray)arrayNode;
						if (cache)
						{
							SaveData(worksheetName, jsonData);
						}
						if (callBack != null)
						{
							callBack (jsonData);
						}
					}
					else 
					{
						LogError("The json format is not a Json Array : " + www.text);
						if (errorCallBack != null) 
						{
							errorCallBack();
						}
					}
				} 
				else 
				{
					LogError("The response is empty");
					if (errorCallBack != null) 
					{
						errorCallBack();
					}
				}
			}
			else
			{
				LogError("Connection error " + this.gameObject + www.error);
				if (errorCallBack != null) 
				{
					errorCallBack();
				}
				yield break;
			}
		}

		private void SaveData(string worksheetName, JsonArray data)
		{
			if (cache)
			{
				SaveTempData(worksheetName, data);
			}
		}

		public void DeleteData(string worksheetName = "")
		{
			if (worksheetName == string.Empty && this.worksheetNames.Count > 0) { worksheetName = this.worksheetNames[0];}

			DeleteTempData(worksheetName);
		}

		/// <summary>
		/// Saves the temp data.
		/// </summary>
		/// <param name="worksheetName">Worskheet name.</param>
		/// <param name="data">Data.</param>
		private void SaveTempData(string worksheetName, JsonArray data)
		{
			BinaryFormatter bf = new BinaryFormatter();
			FileStream fileStream = new FileStream(System.IO.Path.Combine(GetTempPath(), this.name + "_" + worksheetName + CACHE_FILE_EXTENSION), FileMode.Create);
			try
			{
				bf.Serialize(fileStream, data.ToJsonString());
			}
			catch (System.Runtime.Serialization.SerializationException e)
			{
				LogError ("Failed to serialize. Reason: " + e.Message);
			}
			finally
			{
				fileStream.Close();
			}
			SaveWorksheetLastRefreshDate(worksheetName);
		}

		private void DeleteTempData(string worksheetName)
		{
			string filePath =  Path.Combine(GetTempPath(), this.name + "_" + worksheetName + CACHE_FILE_EXTENSION);
			if (File.Exists(filePath)) 
			{
				try
				{
					File.Delete(filePath);
					if (File.Exists(filePath + ".meta")) 
					{
						File.Delete(filePath + ".meta");
					}
				}
				catch (System.Runtime.Serialization.SerializationException e)
				{
					LogError ("Failed to delete file " + filePath + ". Reason: " + e.Message);
				}
			}
		}

		private bool ExistTempData(string worksheetName)
		{
			string filePath =  Path.Combine(GetTempPath(), this.name + "_" + worksheetName + CACHE_FILE_EXTENSION);
			return File.Exists(filePath);
		}
		#region common methods
		
		private string GetConnectionUrl(string worksheetName)
		{
			return webServiceUrl + "?ssid=" + spreadsheetId + "&sheet=" + worksheetName.Replace(" ", "%20") + "&pass=" + PASSWORD.Replace(" ", "%20") + "&device=" + GetDeviceId() + "&action=GetData";
		}
		
		private string GetDeviceId()
		{
			string deviceId = string.Empty;

			if (PlayerPrefs.HasKey(USER_KEY))
			{
				return PlayerPrefs.GetString(USER_KEY);
			}
			#if UNITY_EDITOR
			deviceId = editorDeviceId;
			#endif

			#if UNITY_IOS
			deviceId = UnityEngine.iOS.Device.advertisingIdentifier;
			#endif

			#if UNITY_ANDROID
			try
			{
				AndroidJavaObject androidBuild;
				androidBuild = new AndroidJavaObject("android.os.Build");
				deviceId = androidBuild.GetStatic<string>("SERIAL");
				if (androidBuild != null && string.IsNullOrEmpty(deviceId))
				{
					deviceId = ANDROID_DEFAULT_DEVICE_ID;
					PlayerPrefs.SetString(USER_KEY, deviceId);
				}
			} catch (System.Exception)
			{
				return string.Empty;
			}
			#endif
			
			return deviceId;
		}

		private static void Log(string message)
		{
			if(DEBUG)
			{
				Debug.Log("[GoogleSpreadsheets]" + message);
			}
		}

		private static void LogWarning(string message)
		{
			if(DEBUG)
			{
				Debug.LogWarning("[GoogleSpreadsheets]" + message);
			}
		}

		private static void LogError(string message)
		{
			if(DEBUG)
			{
				Debug.LogError("[GoogleSpreadsheets]" + message);
			}
		}

		// The cached data is a single serialized string; any other type is rejected.
		private sealed class StringOnlyBinder : System.Runtime.Serialization.SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				throw new System.Runtime.Serialization.SerializationException("Unexpected type in cached data: " + typeName);
			}
		}
		#endregion
	}
}
