/*
 * Returns the current UTC time as whole milliseconds or seconds since the Unix epoch, cutting off
 * fractions: 1.9 seconds gives 1.
 */
using System;

namespace Calnoro.Util {
  public class Epoch {
    public static long Milliseconds() {
      DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      return ((long)(DateTime.UtcNow - unixEpoch).TotalMilliseconds);
    }

    public static long Seconds() {
      DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      return ((long)(DateTime.UtcNow - unixEpoch).TotalSeconds);
    }
  }
}
