// Stand-in for the ticket printer (a device): one static call that "prints" a page by appending it
// to the file named by PRINTER_OUT, or by writing it to standard output when that is not set.
using System;
using System.IO;

namespace Printing
{
	public static class Printer
	{
		public static void Print (string page)
		{
			string file = Environment.GetEnvironmentVariable ("PRINTER_OUT");
			if (string.IsNullOrEmpty (file)) {
				Console.WriteLine (page);
			} else {
				File.AppendAllText (file, page + Environment.NewLine);
			}
		}
	}
}
