/*
 * Checks that a marshal context copies a string, including non-ASCII characters, into native
 * UTF-16 memory, maps null to null, and that contexts and nodes survive a second Dispose.
 */
using System.Runtime.InteropServices;
using msclr.interop;
using Xunit;

public class MarshalContextTests
{
    [Fact]
    public unsafe void MarshalFromStringCopiesUntilDisposed()
    {
        marshal_context context = new marshal_context();
        char* pCopy = context.MarshalFromString("Grüße, 日本");
        Assert.Equal("Grüße, 日本", Marshal.PtrToStringUni((System.IntPtr)pCopy));
        Assert.True(context.MarshalFromString(null) == null);
        context.Dispose();
        context.Dispose();

        char* pNode = null;
        UnmanagedUnicodeString node = new UnmanagedUnicodeString(&pNode, "Grüße");
        node.Dispose();
        node.Dispose();
    }
}
