/*
 * Checks that a member called before Set_Appserver fails as a COMException naming
 * NullReferenceException.
 */
using System.Runtime.InteropServices;
using KNmTelnotiaBD;
using Xunit;

public class BeforeSetAppserverTests
{
    [Fact]
    public void CallBeforeSetAppserverIsWrappedNullReference()
    {
        var e = Assert.Throws<COMException>(() => new KNmTelnotia().BuscarFechaServidor());
        Assert.Contains("NullReferenceException", e.Message);
    }
}
