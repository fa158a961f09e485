// Stand-in for the native program's dialog side: the single-property dialog asks on the console, the RTF element writes each change notice there.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct IfcGenericPropertyDefsDlg
{
    private long m_Storage;

    // Shows definition gpdID (0: a new one); answers the name typed, "" (delete, or cancel a new one) or null at the end of input (cancel).
    internal string DoModal(IntPtr parentHwnd, int gpdID, string name)
    {
        Console.Write(0 == gpdID ? "New property name (empty cancels): " : "Property " + gpdID + " '" + name + "', new name (empty deletes): ");
        return Console.ReadLine();
    }

    // Takes the definitions into the program's project, here onto the console.
    internal bool Commit(IEnumerable<string> defs)
    {
        Console.WriteLine("Commit: " + string.Join(", ", defs));
        return true;
    }
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct CfivDevExpressRtfControlElement
{
    private long m_Storage;
}

internal unsafe partial class Module1
{
    // The element is told that the text of its RTF control changed.
    internal static void NotifyTextChanged(CfivDevExpressRtfControlElement* element)
    {
        Console.WriteLine("RTF element: text changed");
    }
}
