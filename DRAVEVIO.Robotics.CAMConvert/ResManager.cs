/*
 * Looks up localized strings, images, streams and text files by key in one embedded resource set.
 * The set is loaded once into a static ResourceManager that all callers share. No getter throws:
 * each catches any exception, prints its message to the console and returns a fallback. The
 * fallback is the default or the key for strings, null for images and streams, and empty text for
 * text files.
 */
using System;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.CAMConvert
{
	public class ResManager
	{		
		static ResourceManager _rm = new ResourceManager("DRAVEVIO.Robotics.CAMConvert.Resources.ppText", Assembly.GetExecutingAssembly());
		private ResManager()
		{
		}			
		/// <summary>
		/// Gets a string.
		/// </summary>
		/// <param name="keyName">The key name.</param>
		/// <param name="DefaultString">The default string.</param>
		/// <returns>The corresponding string specified by the given key name or the default string if not exist</returns>
		public static string GetString(string keyName, string DefaultString)
		{
			try
			{
				if(_rm != null)
				{
					// ResourceManager returns null for a missing key, and that null becomes
					// DefaultString below.
					string s =_rm.GetString(keyName);
					if(s != null)
						return s;
					else
						return DefaultString;
				}						
				else
					return DefaultString;
			}
			catch(Exception e)
			{
				Console.WriteLine(e.Message);
				return DefaultString;
			}
		}
		/// <summary>
		/// Gets a string.
		/// </summary>
		/// <param name="keyName">The key name.</param>
		/// <returns>The corresponding string specified by the given key name or the key name if not exist</returns>
		public static string GetString(string keyName)
		{
			// Uses the key itself as the fallback, so a missing entry shows up as its key text,
			// e.g. "TREENODE_ROBOTGROUP".
			return GetString(keyName, keyName);
		}
		/// <summary>
		/// Gets a image.
		/// </summary>
		/// <param name="keyName">The key name.</param>
		/// <returns>The corresponding Image or null if not exist</returns>
		public static System.Drawing.Image GetImage(string keyName)
		{
			try
			{
				object img=null;
				if(_rm != null)
				{
					img= _rm.GetObject(keyName);
					// A missing key gives null, which casts to a null Image; a non-image object
					// throws here, and the catch returns null.
					Image i = (Image)img;
					if(i!=null)
						return i;
					else
						return null;
				}							
				else
					return null;
			}
			catch(Exception e)
			{
				Console.WriteLine(e.Message);
				return null;
			}
		}
		/// <summary>
		/// Gets a Stream.
		/// </summary>
		/// <param name="keyName">The key name.</param>
		/// <returns>The corresponding Stream or null if not exist</returns>
		public static Stream GetStream(string keyName)
		{
			try
			{
				if(_rm != null)
				{
					return _rm.GetStream(keyName);
				}
				else
					return null;
			}
			catch(Exception e)
			{
				Console.WriteLine(e.Message);
				return null;
			}
		}
		/// <summary>
		/// Gets a textfile.
		/// </summary>
		/// <param name="keyName">The key name.</param>
		/// <returns>The corresponding textfile or null if not exist</returns>
		public static string GetTextFile(string keyName)
		{
			try
			{
				if(_rm != null)
				{
					// If the key is missing or is not a byte array, b is null, Length throws, and
					// the catch returns empty text.
					byte[] b =_rm.GetObject(keyName) as byte[];
					string s ="";
					for (int i = 0; i < b.Length; i++)
					{
						// Each byte becomes one char with the same numeric value.
						s += (char)b[i];
					}
					return s;
				}
				else
					return "";
			}
			catch(Exception e)
			{
				Console.WriteLine(e.Message);
				return "";
			}
		}
	}
}
