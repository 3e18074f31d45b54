namespace ramen
{
    /// <summary>
    /// The program's licence check. The key scheme is not part of this source, so no key is
    /// accepted: the program stays unregistered whatever key is entered or saved.
    /// </summary>
    internal static class RegistrationHandler
    {
        private static bool isRegistered = false;

        internal static bool IsRegistered
        {
            get { return isRegistered; }
        }

        /// <summary>
        /// Checks the key and returns whether the registration state changed.
        /// </summary>
        internal static bool UpdateRegistrationFromKey(string key)
        {
            bool wasRegistered = isRegistered;
            isRegistered = false;
            return wasRegistered != isRegistered;
        }
    }
}
