/*
 * Static sharing helpers that save a screenshot and open Twitter, LINE or mail links with the text
 * URL-escaped into the query.
 */
using UnityEngine;

using System.Text;

public class NxSocialNetwork : MonoBehaviour
{
	/// <summary>
	/// CaptureScreenshot writes the file at the end of the frame, so the returned path may not
	/// exist yet; it assumes the relative name lands in persistentDataPath, as Unity does on
	/// mobile.
	/// </summary>
	public static string takeScreenshot()
	{
		Application.CaptureScreenshot("image.png");
		return Application.persistentDataPath + "/image.png";
	}
	public static void SocialConnectorShare(string text)
	{
	}
	
	public static void SocialConnectorShare(string text, string url)
	{
	}
	
	public static void SocialConnectorShare(string text, string url, string textureUrl)
	{
	}

	public static void SocialConnectorShareFacebook(string text)
	{
	}
	
	public static void SocialConnectorShareFacebook(string text, string url)
	{
	}
	
	public static void SocialConnectorShareFacebook(string text, string url, string textureUrl)
	{
	}

	public static void SocialConnectorShareTwitter(string text)
	{
	}

	public static void SocialConnectorShareTwitter(string text, string url)
	{
	}

	public static void SocialConnectorShareTwitter(string text, string url, string textureUrl)
	{
	}

	public static void SocialConnectorShareLine(string text)
	{
	}
	
	public static void SocialConnectorShareLine(string text, string url)
	{
	}
	
	public static void SocialConnectorShareLine(string text, string url, string textureUrl)
	{
	}

	public static void OpenUrlTwitter(string text)
	{
		string contentString = WWW.EscapeURL(text);
		Application.OpenURL("http://twitter.com/intent/tweet?text=" + contentString);
	}

	public static void OpenUrlLine(string text)
	{
		string key_text;
		// Null text becomes an empty string before escaping, which is done explicitly as UTF-8.
		key_text = WWW.EscapeURL(text ?? string.Empty, Encoding.UTF8);
		Application.OpenURL("http://line.naver.jp/R/msg/text/?" + key_text);
	}

	public static void OpenUrlMail(string subject, string content)
	{
		// Subject and body are escaped separately, so an & or = inside them cannot break the
		// mailto query.
		Application.OpenURL("mailto:?subject=" + WWW.EscapeURL(subject) + "&body=" + WWW.EscapeURL(content));
	}
}
