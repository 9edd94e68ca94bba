// Stand-in for the Windows Remote Desktop client program mstsc.exe.
using System;

/// <summary>
/// Prints that it is a stand-in and exits 0.
/// </summary>
internal static class Program
{
    private static void Main()
    {
        Console.WriteLine("mstsc.exe stand-in: no Remote Desktop client here.");
    }
}
