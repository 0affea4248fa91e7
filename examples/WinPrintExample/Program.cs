using System;
using System.Collections.Generic;
using WinPrinting;

// Prints one receipt of each kind through WinPrint to the default printer.
class Program
{
    static void Main()
    {
        var printer = new WinPrint();
        // The draw is at 14:30 today; the other times passed are 3 and 1 minutes before it and 5
        // minutes after it.
        var drawTime = DateTime.Today.AddHours(14).AddMinutes(30);
        // These points add up to 10 + 20 + 5 = 35, the figure passed with each receipt below.
        var items = new List<PrintItems>
        {
            new PrintItems { Item = "1", Point = "10" },
            new PrintItems { Item = "5", Point = "20" },
            new PrintItems { Item = "9", Point = "5" },
        };
        printer.PrintTicket("LUCKY DRAW", "T-1001", "LC10", 5001, drawTime, drawTime.AddMinutes(-3), 35, items, "000123456789", "logo", true, true, WinPrint.ImagePrint.LC10);
        Console.WriteLine("ticket printed");
        printer.PrintCancel("LUCKY DRAW", "T-1001", "LC10", 42, 5001, drawTime, 35, drawTime.AddMinutes(-1), "logo");
        Console.WriteLine("cancel receipt printed");
        printer.PrintClaim("LUCKY DRAW", "T-1001", "LC10", 42, 5001, drawTime, 35, 180, drawTime.AddMinutes(5), "logo");
        Console.WriteLine("claim receipt printed");
        printer.PrintSaleReport("LUCKY DRAW", "R100", "Corner Shop", DateTime.Today, DateTime.Today, 1200, 300, 60, 10, 850, drawTime, "logo");
        Console.WriteLine("sale report printed");
    }
}
