// Stand-in for the phone: starts the app and reads the user's taps, one command a line.
namespace BrareLix.FormsHost;

public static class Program
{
    public static void Main()
    {
        var phone = Phone.Start(Console.Out);
        while (!phone.HasQuit)
        {
            Console.Write("> ");
            var command = Console.ReadLine();
            if (command == null)
                break;
            phone.Run(command);
        }
    }
}
