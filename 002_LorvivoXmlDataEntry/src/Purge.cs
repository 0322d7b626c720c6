/*
 * Empties the user's local application-data working folder, except for log files.
 */
using System;
using System.IO;
using System.Linq;

namespace Lorvivo.XmlDataEntry
{
  public class Purge
  {
    public void ClearDown()
    {
      // Only top-level files are deleted, and any path containing Log.txt is kept.
      String[] files = Directory.GetFiles(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LORVIVO", "Data Entry")).Where(name => !name.Contains("Log.txt")).ToArray();
      foreach (var file in files)
        File.Delete(file);
    }
  }
}
