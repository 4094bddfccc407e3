/*
 * Reads a JSON file named platestyles.json from the folder that holds the executing assembly,
 * groups its plate styles by country code, and returns them as country modules. It can also
 * compute a SHA-256 checksum of the same file. The constructor resolves the path once. Both async
 * methods throw if no file was found there, and any error is logged through EnvironmentManager and
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Threading.Tasks;

using Newtonsoft.Json;

using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.LicensePlateStyles.Specification;

using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.LicensePlateStyles
{
	internal sealed class CountryModulesFileProvider : ICountryModulesProvider, IProvider<CountryModuleWithLicensePlateStyles>
	{
		private readonly string _filePath;
		private const string FileName = "platestyles.json";

		public CountryModulesFileProvider()
		{
			// CodeBase is a URI string; LocalPath turns it into a filesystem path that Path can
			// split.
			var location = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
			string directoryName = Path.GetDirectoryName(location);
			// SingleOrDefault leaves _filePath null when no file matches, which both methods check
			// before touching the disk.
			_filePath = Directory.GetFiles(directoryName, FileName).SingleOrDefault();
		}

		public async Task<string> GetCheckSumAsync()
		{
			try
			{
				if (string.IsNullOrEmpty(_filePath))
					throw new Exception($"{FileName} file not found.");

				using (var sha256 = SHA256.Create())
				{
					// The file is opened on a task-pool thread, but the hash is then read
					// synchronously from the stream.
					using (FileStream fileStream = await Task.Factory.StartNew(() => File.OpenRead(_filePath)))
					{
						// A SHA-256 digest is 32 bytes, so the Base64 result is always 44
						// characters.
						return Convert.ToBase64String(sha256.ComputeHash(fileStream));
					}
				}
			}
			catch (Exception e)
			{
				string message = $"Failed to get checkSum. ";
				EnvironmentManager.Instance.Log(true, $"{typeof(CountryModulesFileProvider).Name}.{nameof(GetAsync)}: {message}",
					e.Message);
				throw;
			}
		}

		public async Task<IEnumerable<CountryModuleWithLicensePlateStyles>> GetAsync(ISpecification<CountryModuleWithLicensePlateStyles> filter = null)
		{
			try
			{
				var countriesWithLicensePlateStyles = new List<CountryModuleWithLicensePlateStyles>();
				if (string.IsNullOrEmpty(_filePath))
					throw new Exception($"{FileName} file not found.");

				// The outer JSON keys are discarded by SelectMany, and each inner key becomes a
				// style code. For example, {"a":{"S1":{"code":"DK"}},"b":{"S2":{"code":"DK"}}}
				// yields one module "DK" with styles S1 and S2.
				IEnumerable<IGrouping<string, KeyValuePair<string, PlateStyleInfo>>> groupedByCountryCode =
					JsonConvert
					.DeserializeObject<Dictionary<string, Dictionary<string, PlateStyleInfo>>>(
						await Task.Factory.StartNew(() => File.ReadAllText(_filePath)))
					.SelectMany(x => x.Value)
					.GroupBy(x => x.Value.CountryCode);

				foreach (IGrouping<string, KeyValuePair<string, PlateStyleInfo>> grp in groupedByCountryCode)
				{
					var countryModuleWithLicensePlateStyles = new CountryModuleWithLicensePlateStyles
					{
						Code = grp.Key,
						LicensePlateStyles = grp
							.Select(x =>
								new LicensePlateStyle
								{
									Code = x.Key,
									Description = x.Value.Description,
								})
							.ToArray()
					};

					countriesWithLicensePlateStyles.Add(countryModuleWithLicensePlateStyles);
				}
				// The filter runs only after every module is built; a null filter returns all of
				// them.
				return filter == null ? countriesWithLicensePlateStyles : countriesWithLicensePlateStyles.Where(filter.IsSatisfiedBy).ToList();
			}
			catch (JsonException e)
			{
				string message = $"Failed to get CountriesWithLicensePlateStyles. Failed to read file content.";
				EnvironmentManager.Instance.Log(true, $"{typeof(CountryModulesFileProvider).Name}.{nameof(GetAsync)}: {message}",
					e.Message);
				throw;
			}
			catch (Exception e)
			{
				string message = $"Failed to get CountriesWithLicensePlateStyles.";
				EnvironmentManager.Instance.Log(true, $"{typeof(CountryModulesFileProvider).Name}.{nameof(GetAsync)}: {message}",
					e.Message);
				throw;
			}
		}

		/// <summary>
		/// Shape of each inner JSON value; its "code" property carries the country, not the style.
		/// </summary>
		private class PlateStyleInfo
		{
			[JsonProperty(PropertyName = ("code"))]
			public string CountryCode { get; set; }

			[JsonProperty(PropertyName = "description")]
			public string Description { get; set; }
		}
	}
}
