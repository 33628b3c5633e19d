/*
 * Reads the entry assembly's informational version once and caches it, falling back to 1.0.0 when
 * the attribute is absent.
 */
using System.Reflection;

internal static class CalneraVersionInfo {

  private static string m_productVersion;

  internal static string BUILD_VERSION {
    get {
      if (m_productVersion != null) {
        return m_productVersion;
      }
      m_productVersion = Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? "1.0.0";
      return m_productVersion;
    }
  }
}
