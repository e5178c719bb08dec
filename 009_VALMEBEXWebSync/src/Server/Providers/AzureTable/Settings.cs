/*
 * Turns a provider's name/value settings into Azure storage endpoint addresses and account
 * credentials. The "development" flag switches every lookup. When it parses as true, the fixed
 * development account name and key replace the configured ones, and addresses point at loopback
 * with the account name in the path. Otherwise addresses use the public host form, with the
 * account as the subdomain. Boolean settings fall back to a default when missing or unparsable.
 * GetTableBaseAddress and GetCredentials throw ArgumentException when a resolved value is empty.
 */
using System;
using System.Collections.Specialized;
using Microsoft.WindowsAzure;

namespace VALMEBEX.WebSync.Server.Providers.AzureTable
{
    internal static class Settings
    {
        public const string DevelopmentAccountName = "devstoreaccount1";
        public const string DevelopmentAccountKey = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";

        public static string GetTableBaseAddress(string accountName, bool useHttps)
        {
            return string.Format("{1}://{0}.table.core.windows.net/", accountName, useHttps ? "https" : "http");
        }
        public static string GetDevelopmentTableBaseAddress(string accountName)
        {
            return string.Format("http://127.0.0.1:10002/{0}/", accountName);
        }
        public static string GetBlobBaseAddress(string accountName, bool useHttps)
        {
            return string.Format("{1}://{0}.blob.core.windows.net/", accountName, useHttps ? "https" : "http");
        }
        public static string GetDevelopmentBlobBaseAddress(string accountName)
        {
            return string.Format("http://127.0.0.1:10000/{0}/", accountName);
        }
        public static string GetQueueBaseAddress(string accountName, bool useHttps)
        {
            return string.Format("{1}://{0}.queue.core.windows.net/", accountName, useHttps ? "https" : "http");
        }
        public static string GetDevelopmentQueueBaseAddress(string accountName)
        {
            return string.Format("http://127.0.0.1:10001/{0}/", accountName);
        }
        public static bool IsDevelopment(NameValueCollection settings)
        {
            bool result = false;
            // A missing key yields null, which TryParse rejects, so an absent value or text like
            // "yes" means not development.
            return bool.TryParse(settings["development"], out result) ? result : false;
        }
        public static string GetAccountName(NameValueCollection settings)
        {
            // In development mode the configured accountName is ignored, even if present.
            return IsDevelopment(settings) ? DevelopmentAccountName : settings["accountName"];
        }
        public static string GetAccountKey(NameValueCollection settings)
        {
            return IsDevelopment(settings) ? DevelopmentAccountKey : settings["accountKey"];
        }
        public static bool GetUseHttps(NameValueCollection settings)
        {
            bool result = false;
            return bool.TryParse(settings["useHttps"], out result) ? result : false;
        }
        public static bool GetManageTables(NameValueCollection settings)
        {
            bool result = false;
            // Unlike the other flags, manageTables defaults to true when missing or unparsable.
            return bool.TryParse(settings["manageTables"], out result) ? result : true;
        }
        public static string GetTableBaseAddress(NameValueCollection settings)
        {
            string accountName = GetAccountName(settings);

            if (string.IsNullOrEmpty(accountName))
            {
                throw new ArgumentException("accountName must be specified in your provider settings.");
            }

            // Development mode ignores useHttps and always returns an http loopback address.
            if (IsDevelopment(settings))
            {
                return GetDevelopmentTableBaseAddress(accountName);
            }

            return GetTableBaseAddress(accountName, GetUseHttps(settings));
        }
        public static StorageCredentialsAccountAndKey GetCredentials(NameValueCollection settings)
        {
            string accountName = GetAccountName(settings);

            if (string.IsNullOrEmpty(accountName))
            {
                throw new ArgumentException("accountName must be specified in your provider settings.");
            }

            string accountKey = GetAccountKey(settings);

            // Only reachable outside development, since development mode always supplies the
            // constant key.
            if (string.IsNullOrEmpty(accountKey))
            {
                throw new ArgumentException("accountKey must be specified in your provider settings.");
            }

            return new StorageCredentialsAccountAndKey(accountName, accountKey);
        }
    }
}
