// Stand-in for the SSTools toast plug-in: a toast is written to standard output with its position and
// length.
public static class SSTools
{
    public enum Position { bottom }

    public enum Time { twoSecond }

    public static void ShowMessage(string message, Position position, Time time) {
        System.Console.WriteLine("[toast " + position + ", " + time + "] " + message);
    }
}
