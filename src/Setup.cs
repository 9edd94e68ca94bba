/*
 * Keeps the application-wide settings in static fields and moves them between memory and a config
 * file. SaveAsBin packs AppSettings, the three pads, the root expansion flag, the folders and the
 * credential list into an ArrayList in a fixed order. It then writes that list with
 * BinaryFormatter through a TripleDES CryptoStream. LoadFromBin reads the list back by the same
 * positions and, when deserialization fails, hands the file to LoadFromXml, which parses an
 * RDC-Configuration document through GetString. Domains and DomainsReady are filled separately by
 * LoadDomains and are never written to the file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices.ActiveDirectory;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using RdClient.Networking;
using RdClient.Properties;

namespace RdClient
{
	/// <summary>
	/// The settings for this application which exist across all instances.
	/// </summary>
	class Setup
	{
		// These are static to share across all instances of the application.
		internal static AppSettings		AppSettings = new AppSettings();
		/// <summary>
		/// Defaults used until a config file is loaded: the connections pad is 200 wide and stays
		/// docked, the properties pad is 200 and auto-hidden, and the protocol pad is 500 and
		/// auto-hidden.
		/// </summary>
		internal static PadSettings		ConnectionPad = new PadSettings(200, false, 200);
		internal static PadSettings		PropertiesPad = new PadSettings(200, true, 200);
		internal static PadSettings     ProtocolPad = new PadSettings(500, true, 500);
		internal static bool            rootExpanded = true;
        /// <summary>
        /// LoadFromBin assigns a new list here while LoadFromXml clears and refills the same one,
        /// so a reference kept from before a binary load goes stale.
        /// </summary>
        internal static List<Folder> folders = new List<Folder>();
		/// <summary>
		/// Filled by LoadDomains; DomainsReady turns true once that attempt ends.
		/// </summary>
		internal static List<Domain>	Domains = new List<Domain>();
		internal static bool            DomainsReady = false;
		internal static List<Credential>CredentialList = new List<Credential>();

		/// <summary>
		/// SaveAsBin and LoadFromBin must use the same key and IV; changing either means existing
		/// binary files no longer decrypt.
		/// </summary>
		static private string key = "Â£BnQŽ±DF¸xÂˆ€±òh[.X\u000BLÅ*";
		static private byte[] iv = new byte[8];
		private Setup()
		{
		}

		/// <summary>
		/// Saves the setup informaton to a binary Config file
		/// </summary>
		internal static void SaveAsBin(string configFile)
		{
			// Locals start null so the finally block disposes only what was actually created if a
			// constructor throws.
			TripleDES des = null;
			FileStream fs = null;
			CryptoStream cs = null;

			try
			{
				des = new TripleDESCryptoServiceProvider();
				
				// FileMode.Create truncates an existing file, and FileShare.None keeps other
				// handles off it while writing.
				fs = new FileStream(configFile, FileMode.Create, FileAccess.Write, FileShare.None);
				cs = new CryptoStream(fs, des.CreateEncryptor(Encoding.ASCII.GetBytes(key), iv), CryptoStreamMode.Write);

				// Order matters: LoadFromBin reads these back by index 0 to 6, so any change here
				// must be mirrored there.
				ArrayList setupInfo = new ArrayList();

				setupInfo.Add(AppSettings);
				setupInfo.Add(ConnectionPad);
				setupInfo.Add(PropertiesPad);
				setupInfo.Add(ProtocolPad);
				setupInfo.Add(rootExpanded);
                setupInfo.Add(folders);
				setupInfo.Add(CredentialList);

				BinaryFormatter bf = new BinaryFormatter();
				// Serialize walks the whole object graph, so every type reachable from these
				// objects must be Serializable and must also pass SetupBinder to be read back.
				bf.Serialize(cs, setupInfo);
			}
			finally
			{
				// Disposing the CryptoStream flushes the final padded block and closes the
				// FileStream under it, so fs is cleared to avoid a second dispose; fs is disposed
				// directly only when the CryptoStream was never created.
				if (cs != null)
				{
					cs.Dispose();
					fs = null;
				}
				if (fs != null)
				{
					fs.Dispose();
				}
				if (des != null)
				{
					des.Dispose();
				}
			}
		}

		/// <summary>
		/// Loads the setup information from an XML Config file
		/// </summary>
		internal static void LoadFromXml(string configFile)
		{
			// With no resolver, external references such as DTDs are not fetched while loading.
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;

			try
			{
				xmlDoc.Load(configFile);
			}
			catch (Exception ex)
			{
				throw new RdClientException(ex.Message);
			}

			// The root must be RDC-Configuration with Version exactly 1.0, or the load stops
			// before any setting changes.
			XmlNode xmlRDCNode = xmlDoc.SelectSingleNode("/RDC-Configuration");

			if (xmlRDCNode == null)
			{
				throw new RdClientException(Strings.ConfigfileInvalid);
			}

			if (xmlRDCNode.Attributes["Version"].Value != "1.0")
			{
				throw new RdClientException(Strings.ConfigfileWrongVersion);
			}

			try
			{
				// Every value of the application section is parsed into locals first and only then
				// copied into AppSettings and the pads, so a failure anywhere in this block leaves
				// all of them unchanged.
				XmlNode xmlPrefNode = xmlRDCNode.SelectSingleNode("ApplicationSettings");

				// GetString also throws RdClientException when a parent such as
				// ApplicationSettings is missing, because calling SelectSingleNode on the null
				// parent raises the NullReferenceException it catches.
				CultureInfo culture = new CultureInfo(GetString(xmlPrefNode, "Culture"));

				XmlNode xmlBoundsNode = xmlPrefNode.SelectSingleNode("Bounds");
				FormWindowState state = (FormWindowState)Enum.Parse(typeof(FormWindowState), GetString(xmlBoundsNode, "State"));
				// ToInt16 limits the bounds to -32768 through 32767; a larger value throws
				// OverflowException, which the catch below wraps like any other error.
				int top = Convert.ToInt16(GetString(xmlBoundsNode, "Top"), CultureInfo.InvariantCulture);
				int left = Convert.ToInt16(GetString(xmlBoundsNode, "Left"), CultureInfo.InvariantCulture);
				int width = Convert.ToInt16(GetString(xmlBoundsNode, "Width"), CultureInfo.InvariantCulture);
				int height = Convert.ToInt16(GetString(xmlBoundsNode, "Height"), CultureInfo.InvariantCulture);

				XmlNode xmlMenuSettingsNode = xmlPrefNode.SelectSingleNode("MenuSettings");
				bool menuStripVisible = Convert.ToBoolean(GetString(xmlMenuSettingsNode, "ShowMenuStrip"), CultureInfo.InvariantCulture);
				bool toolStripVisible = Convert.ToBoolean(GetString(xmlMenuSettingsNode, "ShowToolStrip"), CultureInfo.InvariantCulture);
				bool statusStripVisible = Convert.ToBoolean(GetString(xmlMenuSettingsNode, "ShowStatusStrip"), CultureInfo.InvariantCulture);
				bool rightPadsVisible = Convert.ToBoolean(GetString(xmlMenuSettingsNode, "ShowProperties"), CultureInfo.InvariantCulture);

				XmlNode xmlDockingSettings = xmlPrefNode.SelectSingleNode("DockingSettings");

				// Each pad needs Width, AutoHide and AutoHideWidth. The doubles use the invariant
				// culture, so 250.5 is read the same under any locale.
				XmlNode xmlConnectionsPad = xmlDockingSettings.SelectSingleNode("ConnectionsPad");
				double conpadwidth = Convert.ToDouble(GetString(xmlConnectionsPad, "Width"), CultureInfo.InvariantCulture);
				bool conpadautohide = Convert.ToBoolean(GetString(xmlConnectionsPad, "AutoHide"), CultureInfo.InvariantCulture);
				double conpadhidewidth = Convert.ToDouble(GetString(xmlConnectionsPad, "AutoHideWidth"), CultureInfo.InvariantCulture);

				XmlNode xmlPropertiesPad = xmlDockingSettings.SelectSingleNode("PropertiesPad");
				double proppadwidth = Convert.ToDouble(GetString(xmlPropertiesPad, "Width"), CultureInfo.InvariantCulture);
				bool proppadautohide = Convert.ToBoolean(GetString(xmlPropertiesPad, "AutoHide"), CultureInfo.InvariantCulture);
				double proppadhidewidth = Convert.ToDouble(GetString(xmlPropertiesPad, "AutoHideWidth"), CultureInfo.InvariantCulture);

				XmlNode xmlProtocolPad = xmlDockingSettings.SelectSingleNode("ProtocolPad");
				double protpadwidth = Convert.ToDouble(GetString(xmlProtocolPad, "Width"), CultureInfo.InvariantCulture);
				bool protpadautohide = Convert.ToBoolean(GetString(xmlProtocolPad, "AutoHide"), CultureInfo.InvariantCulture);
				double protpadhidewidth = Convert.ToDouble(GetString(xmlProtocolPad, "AutoHideWidth"), CultureInfo.InvariantCulture);

				AppSettings.Culture = culture;
				AppSettings.WindowState = state;
				AppSettings.Top = top;
				AppSettings.Left = left;
				AppSettings.Width = width;
				AppSettings.Height = height;
				AppSettings.ShowMenuStrip = menuStripVisible;
				AppSettings.ShowToolStrip = toolStripVisible;
				AppSettings.ShowStatusStrip = statusStripVisible;
				AppSettings.ShowRightPads = rightPadsVisible;

				ConnectionPad.Width = conpadwidth;
				ConnectionPad.AutoHide = conpadautohide;
				ConnectionPad.HideWidth = conpadhidewidth;

				PropertiesPad.Width = proppadwidth;
				PropertiesPad.AutoHide = proppadautohide;
				PropertiesPad.HideWidth = proppadhidewidth;

				ProtocolPad.Width = protpadwidth;
				ProtocolPad.AutoHide = protpadautohide;
				ProtocolPad.HideWidth = protpadhidewidth;
			}
			catch (Exception ex)
			{
				// The throw ends the call, so no folders are read when the application section
				// fails.
				throw new RdClientException(
					string.Format(AppSettings.Culture, 
					Strings.ApplicationSettingsIgnored,
					ex.Message));
			}

            // The list is emptied before ServerSettings is read, so a failure from here on leaves
            // it holding only the folders completed so far.
            folders.Clear();

            XmlNode xmlServerConfigNode = xmlRDCNode.SelectSingleNode("ServerSettings");
            // Count only decides whether Folders is read at all; the loop walks the actual child
            // nodes, whose number need not match it.
            int folderCount = Convert.ToInt32(GetString(xmlServerConfigNode, "Count"), CultureInfo.InvariantCulture);
            rootExpanded = Convert.ToBoolean(GetString(xmlServerConfigNode, "Expanded"), CultureInfo.InvariantCulture);

            if (folderCount > 0)
            {
                XmlNode xmlFoldersNode = xmlServerConfigNode.SelectSingleNode("Folders");

                foreach (XmlNode f in xmlFoldersNode.ChildNodes)
                {
                    string folderName = null;

                    try
                    {
                        if (f.Name != "Folder")
                            throw new RdClientException(Strings.ConfigfileInvalid);

                        folderName = GetString(f, "Name");
                        Convert.ToInt32(GetString(f, "Count"), CultureInfo.InvariantCulture);
                        bool folderExpanded = Convert.ToBoolean(GetString(f, "Expanded"), CultureInfo.InvariantCulture);

                        Folder newFolder = new Folder(folderName, folderExpanded);

                        XmlNode xmlConnectionsNode = f.SelectSingleNode("Connections");

                        // A folder joins the list only after every one of its connections has been
                        // read.
                        foreach (XmlNode xmlServerNode in xmlConnectionsNode.ChildNodes)
                        {
                            string name = null;

                            try
                            {
                                if (xmlServerNode.Name != "Connection") throw new RdClientException(Strings.ConfigfileInvalid);

                                name = GetString(xmlServerNode, "Name");
                                // An unknown DesktopType name throws ArgumentException from
                                // Enum.Parse in the RemoteDesktop constructor, which the catch
                                // below turns into a ConnectionIgnored message.
                                RemoteDesktop remdesktop = new RemoteDesktop(name, GetString(xmlServerNode, "DesktopType"));

                                remdesktop.Hostname = GetString(xmlServerNode, "Host");
                                remdesktop.HyperV.Host.Name = GetString(xmlServerNode, "HyperVHost");
                                // MAC holds comma-separated addresses. An entry whose parsed form
                                // prints as empty shrinks the array by one instead of taking a
                                // slot. For three entries with the middle one blank, index 0 fills
                                // slot 0, index 1 resizes the array to 2, and index 2 fills slot
                                // 1, leaving no gaps.
                                string[] macStrings = GetString(xmlServerNode, "MAC").Split(new char[] { ',' });
                                MACAddress[] macAddresses = new MACAddress[macStrings.Length];
                                int macCount = 0;
                                for (int macIdx = 0; macIdx < macStrings.Length; macIdx++)
                                {
                                    if (!string.IsNullOrEmpty(MACAddress.Parse(macStrings[macIdx]).ToString()))
                                        macAddresses[macCount++] = MACAddress.Parse(macStrings[macIdx]);
                                    else
                                        Array.Resize(ref macAddresses, macAddresses.Length - 1);
                                }
                                remdesktop.MACAddresses = macAddresses;
                                remdesktop.Description = GetString(xmlServerNode, "Description");
                                remdesktop.RDP.WindowMode = (WindowMode)Enum.Parse(typeof(WindowMode), GetString(xmlServerNode, "WindowMode"));
                                remdesktop.RDP.Credential.UserName = GetString(xmlServerNode, "Username");
                                remdesktop.RDP.Credential.Domain = GetString(xmlServerNode, "Domain");
                                remdesktop.RDP.Credential.Password = GetString(xmlServerNode, "Password");
                                // Convert.ToBoolean accepts only True or False, ignoring case and
                                // surrounding white space; other text throws FormatException,
                                // which the ArgumentException catches below do not handle.
                                remdesktop.RDP.RedirectDisks = Convert.ToBoolean(GetString(xmlServerNode, "RedirectDisks"), CultureInfo.InvariantCulture);
                                remdesktop.RDP.RedirectPrinters = Convert.ToBoolean(GetString(xmlServerNode, "RedirectPrinters"), CultureInfo.InvariantCulture);
                                remdesktop.RDP.RedirectPorts = Convert.ToBoolean(GetString(xmlServerNode, "RedirectPorts"), CultureInfo.InvariantCulture);
                                remdesktop.RDP.RedirectDevices = Convert.ToBoolean(GetString(xmlServerNode, "RedirectDevices"), CultureInfo.InvariantCulture);
                                remdesktop.RDP.AdminMode = Convert.ToBoolean(GetString(xmlServerNode, "AdminMode"), CultureInfo.InvariantCulture);
                                // ToUInt16 limits the port to 0 through 65535; a larger value
                                // throws OverflowException, which also escapes the
                                // ArgumentException catch unwrapped.
                                remdesktop.RDP.Host.Port = Convert.ToUInt16(GetString(xmlServerNode, "Port"), CultureInfo.InvariantCulture);
                                remdesktop.RDP.CacheBitmap = Convert.ToBoolean(GetString(xmlServerNode, "CacheBitmap"), CultureInfo.InvariantCulture);
                                remdesktop.RDP.WindowsKey = Convert.ToBoolean(GetString(xmlServerNode, "WindowsKey"), CultureInfo.InvariantCulture);
                                remdesktop.RDP.AllowWallpaper = Convert.ToBoolean(GetString(xmlServerNode, "AllowWallpaper"), CultureInfo.InvariantCulture);
                                remdesktop.RDP.AllowThemes = Convert.ToBoolean(GetString(xmlServerNode, "AllowThemes"), CultureInfo.InvariantCulture);
                                remdesktop.RDP.AudioMode = (AudioMode)Enum.Parse(typeof(AudioMode), GetString(xmlServerNode, "AudioMode"));

                                newFolder.Nodes.Add(remdesktop);
                            }
                            catch (ArgumentException ex)
                            {
                                // The message names the connection, or Strings.Unknown when Name
                                // itself could not be read. The throw stops every later connection
                                // and folder from loading.
                                throw new RdClientException(
                                    string.Format(AppSettings.Culture,
                                    Strings.ConnectionIgnored,
                                    string.IsNullOrEmpty(name) ? Strings.Unknown : name) + ": " + ex.Message + "\n");
                            }
                        }

                        folders.Add(newFolder);
                    }

                    catch (ArgumentException ex)
                    {
                        throw new RdClientException(
                            string.Format(AppSettings.Culture,
                            Strings.txtFolderIgnored,
                            string.IsNullOrEmpty(folderName) ? Strings.Unknown : folderName) + ": " + ex.Message + "\n");
                    }
                }
            }
		}

		/// <summary>
		/// Gets the text of a node when provided with the parameter required.
		/// </summary>
		private static string GetString(XmlNode xmlNode, string parameter)
		{
			string inner = string.Empty;

			try
			{
				// A missing child, or a null xmlNode, raises NullReferenceException here, which
				// becomes RdClientException naming the parameter.
				inner = xmlNode.SelectSingleNode(parameter).InnerText;
			}
			catch (NullReferenceException)
			{
				throw new RdClientException(string.Format(AppSettings.Culture, Strings.txtParamMissing, parameter));
			}

			return inner;
		}

		/// <summary>
		/// Loads the setup information from a binary Config file
		/// </summary>
		internal static void LoadFromBin(string configFile)
		{
			// setupInfo is replaced only by a successful Deserialize; every failure path returns
			// or throws before the indexed reads at the end.
			ArrayList setupInfo = new ArrayList();
			TripleDES des = null;
			FileStream fs = null;
			CryptoStream cs = null;

			try
			{
				des = new TripleDESCryptoServiceProvider();
				fs = new FileStream(configFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				cs = new CryptoStream(fs, des.CreateDecryptor(Encoding.ASCII.GetBytes(key), iv), CryptoStreamMode.Read);

				BinaryFormatter bf = new BinaryFormatter();
				// A type the binder rejects throws RdClientException, which the general catch
				// below rewraps with its message.
				bf.Binder = new SetupBinder();
				setupInfo = (ArrayList)bf.Deserialize(cs);
			}

			catch (SerializationException)
			{
				// A SerializationException hands the same path to LoadFromXml, which runs before
				// the finally block closes this file and whose exceptions reach the caller
				// directly.
				LoadFromXml(configFile);
				return;
			}

			catch (Exception ex)
			{
				throw new RdClientException(ex.Message);
			}

			finally
			{
				try
				{
					// Disposing the CryptoStream finishes decryption and can throw on a bad final
					// block. That error is swallowed, and because fs = null is then skipped, the
					// FileStream is disposed directly below.
					if (cs != null)
					{
						cs.Dispose();
						fs = null;
					}
				}
				catch (CryptographicException)
				{
				}
				catch (ArgumentException)
				{
					// Mono throws this where .NET throws CryptographicException.
				}
				if (fs != null)
				{
					fs.Dispose();
				}
				if (des != null)
				{
					des.Dispose();
				}
				des = null;
			}
			// These casts rely on the order SaveAsBin writes. A list with another layout throws
			// InvalidCastException or ArgumentOutOfRangeException here, outside every catch.
			AppSettings = (AppSettings)setupInfo[0];
			ConnectionPad = (PadSettings)setupInfo[1];
			PropertiesPad = (PadSettings)setupInfo[2];
			ProtocolPad = (PadSettings)setupInfo[3];
			rootExpanded = (bool)setupInfo[4];
            folders = (List<Folder>)setupInfo[5];
			CredentialList = (List<Credential>)setupInfo[6];
		}

		/// <summary>
		/// Lets a binary Config file name only the types a setup is made of: this program's own,
		/// the culture, strings, numbers and the lists that hold them.
		/// </summary>
		private sealed class SetupBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// The type is resolved from its assembly-qualified name, and an unresolvable name
				// gives null, which is rejected like a disallowed type.
				Type type = Type.GetType(typeName + ", " + assemblyName);
				if (type == null || !Allowed(type))
				{
					throw new RdClientException(Strings.ConfigfileInvalid);
				}
				return type;
			}

			private static bool Allowed(Type type)
			{
				// Arrays and List<T> are judged by their element type, so int[] and List<string>
				// pass, while Dictionary<string, int> or any other generic type fails.
				if (type.IsArray)
				{
					return Allowed(type.GetElementType());
				}
				if (type.IsGenericType)
				{
					return type.GetGenericTypeDefinition() == typeof(List<>) && Allowed(type.GetGenericArguments()[0]);
				}
				// Enums are not primitive, so FormWindowState passes only through its own test.
				// The namespace test admits CultureInfo and the other globalization types a
				// serialized culture carries.
				return type.Assembly == typeof(Setup).Assembly || type.IsPrimitive || type == typeof(string) || type == typeof(ArrayList)
					|| type == typeof(FormWindowState) || type.Namespace == "System.Globalization";
			}
		}

		internal static void LoadDomains()
		{
			// Any failure is swallowed, leaving Domains with whatever was added before it.
			try
			{
				foreach (Domain domain in Forest.GetCurrentForest().Domains)
				{
					// Domains is appended to, not cleared, so a second call lists each domain
					// twice.
					Domains.Add(domain);
				}
			}
			catch (Exception)
			{
			}
			// Set even after a failure, so readers learn only that the attempt ended, not that any
			// domains were found.
			DomainsReady = true;
		}
	}
}
