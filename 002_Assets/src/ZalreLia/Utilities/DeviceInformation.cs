/*
 * Declares an abstract set of string getters for device, locale, advertising and build
 * identifiers, alongside protected static string fields. The class holds no logic itself, so every
 * getter's value comes from a derived class.
 */
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

namespace ZalreLia.Utilities
{
    public abstract class DeviceInformation
    {
        /// <summary>
        /// These fields are static, so one set of values is shared by every subclass and instance.
        /// Each starts as an empty string rather than null, so reading one before any code assigns
        /// it gives empty text.
        /// </summary>
        protected static string deviceUniqueId = string.Empty, vendorId = string.Empty, deviceOSVersion = string.Empty;
        protected static string deviceModel = string.Empty, deviceLocal = string.Empty, locale = string.Empty, deviceMACId = string.Empty, deviceMACSha1 = string.Empty;
        protected static string deviceODIN1 = string.Empty, deviceManufacturer = string.Empty, buildVersion = string.Empty, advertiserId = string.Empty;

        public abstract string GetDeviceUniqueIdentifier();
        public abstract string GetVendorId();
        public abstract string GetDeviceOSVersion();
        public abstract string GetDeviceModel();
        public abstract string GetDeviceLocale();
        public abstract string GetDeviceMACId();
        public abstract string GetDeviceMACIdSHA1();
        public abstract string GetDeviceODIN1();
        public abstract string GetDeviceManufacturer();
        public abstract string GetBuildVersion();
        public abstract string GetAdvertiserId();
    }
}
