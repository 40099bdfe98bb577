/*
 * Sets up a web application's configuration in two steps. First it copies default .config files
 * into the configuration directory, without replacing any file already there. Then, if asked, it
 * swaps an automatic machine key setting for newly generated keys.
 */
using System;
using System.Web.Configuration;
using System.IO;
using System.Configuration;

namespace Quadalia.DotNetLibrary.WebLibrary
{
	public static class WebConfiguration
	{

		public static void ConfigureApplication(string defaultConfigDirectory, string configDirectory, string applicationVirtualPath, bool generateMachineKey)
		{
			CopyDefaultConfiguration(defaultConfigDirectory, configDirectory);

			if (generateMachineKey)
			{
				AddMachineKey(applicationVirtualPath);
			}
		}

		private static void CopyDefaultConfiguration(string defaultConfigDirectory, string configDirectory)
		{
			String fileName;
			String destFile;
			foreach (String sourceFile in Directory.GetFiles(defaultConfigDirectory, "*.config"))
			{
				fileName = Path.GetFileName(sourceFile);
				destFile = configDirectory + "\\" + fileName;

				// Files that already exist are skipped, so edited configs survive repeated runs.
				if (!File.Exists(destFile))
				{
					File.Copy(sourceFile, destFile, false);
				}
			}
		}

		public static void AddMachineKey(string applicationVirtualPath)
		{
			Configuration config = WebConfigurationManager.OpenWebConfiguration(applicationVirtualPath);
			MachineKeySection machineKeySection = config.GetSection("system.web/machineKey") as MachineKeySection;

			// Only a section whose Decryption is "Auto" is rewritten, so keys that are already set
			// are kept.
			if (machineKeySection.Decryption == "Auto")
			{
				MachineKeyGenerator machineKeyGenerator = new MachineKeyGenerator();

				machineKeySection.Validation = MachineKeyValidation.SHA1;
				machineKeySection.ValidationKey = machineKeyGenerator.ValidationKey;
				machineKeySection.Decryption = "AES";
				machineKeySection.DecryptionKey = machineKeyGenerator.DecryptionKey;

				// Minimal mode writes only the properties that were changed.
				config.Save(ConfigurationSaveMode.Minimal);
			}
		}

	}
}
