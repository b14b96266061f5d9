/*
 * Holds session state shared by game-server requests, maps WWW error messages to fixed codes and
 * builds request headers.
 */
using System;
using System.Net;
using System.Collections;
using UnityEngine;

using Prime31;

public class RequestState
{
    // This class stores the State of the request.
    public WebRequest webRequest = null;
    public WebResponse webResponse = null;
    public string errorMessage = null;
}

public class NxWWW : NxMonoSingleton<NxWWW>
{
	// WWW Error Code
	private const string Error_Offline = "Error_Offline";
	private const string Error_ServerNotFound = "Error_ServerNotFound";
	private const string Error_FileNotFound = "Error_FileNotFound";
	private const string Error_NetworkError = "Error_NetworkError";
	private const string Error_Unknown = "Error_Unknown";

	public static bool OnlineInitializeEnabled;
	/// <summary>
	/// Appended to every game-server URL built in SolriZoerverFP.
	/// </summary>
	public static string sessionId;
	public static string secureTicket= string.Empty;

	// WWW From Error Code
	public static string GetErrorCode(string error)
	{
		string ret;

		// The first matching prefix wins, and error must not be null. For example,
		// "java.net.UnknownHostException: x" gives Error_Offline. "404 Not Found" gives
		// Error_FileNotFound, since only that test ignores case. An unmatched message gives
		// Error_Unknown.
		if (error.StartsWith("Could not resolve host:")
		    || error.StartsWith("The Internet connection appears to be offline.")
		    || error.StartsWith("java.net.UnknownHostException:"))
		{
			ret = Error_Offline;
		}
		else if (error.StartsWith("A server with the specified hostname could not be found."))
		{
			ret = Error_ServerNotFound;
		}
		else if (error.StartsWith("404 not found", StringComparison.OrdinalIgnoreCase))
		{
			ret = Error_FileNotFound;
		}
		else if (error.StartsWith("java.net.ConnectException"))
		{
			ret = Error_NetworkError;
		}
		else
		{
			ret = Error_Unknown;
		}

		return ret;
	}

	public static Hashtable AddHeaders(WWWForm form)
	{
		Hashtable header = form.headers;
		
		// Both values are quoted, e.g. st="abc"; g="7".
		header["Cookie"] = "st=\"" + secureTicket + "\"; g=\"" + LannoVelConstants.GameId + "\"";
		header["User-Agent"] = LannoVelConstants.UserAgent;
		
		return header;
	}
}
