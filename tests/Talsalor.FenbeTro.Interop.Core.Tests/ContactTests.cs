/*
 * Builds native contact records by hand with calloc and the Module1 setters, then checks that the
 * managed ContactTel, ContactAddr, ContactEmail, ContactIM and ContactRef wrappers and the
 * contact-id conversion read the same values back. The helpers allocate each record at a fixed
 * byte size and fill strings through ATL boxes or handles. Phone numbers and contact ids use the
 * ValueBox form, and address and messaging fields use the ValueHandle form.
 */
using Talsalor.FenbeTro.ContactManager;
using Talsalor.FenbeTro.MailUtil;
using Xunit;

public unsafe class ContactTests
{
    /// <summary>
    /// Allocates a zeroed four-byte ATL.ValueBox and sets it to the string, for native fields that
    /// take that form.
    /// </summary>
    private static ATL.ValueBox* Ansi(string s)
    {
        var p = (ATL.ValueBox*)Module1.calloc(1, 4);
        Module1.SetString(p, s);
        return p;
    }

    private static ATL.ValueHandle* Wide(string s)
    {
        var p = (ATL.ValueHandle*)Module1.calloc(1, 4);
        Module1.SetString(p, s);
        return p;
    }

    /// <summary>
    /// Builds a native email entry. The MailAddress is disposed right after SetEmailAddress, and
    /// later reads still return the address, so the entry holds its own copy.
    /// </summary>
    private static CContactEmail* Email(uint type, string name, string domain)
    {
        var email = (CContactEmail*)Module1.calloc(1, 44);
        Module1.SetEmailType(email, type);
        using (var address = new MailAddress { Name = name, Domain = domain })
        {
            Module1.SetEmailAddress(email, address.UnWrap());
        }
        return email;
    }

    /// <summary>
    /// Lays out a 12-byte id by hand: the string at offset 0, the value at offset 4 and the default
    /// flag as one byte at offset 8.
    /// </summary>
    private static ContactMgr.CContactId* Id(string text, uint value, bool isDefault)
    {
        var id = (ContactMgr.CContactId*)Module1.calloc(1, 12);
        Module1.SetString((ATL.ValueBox*)id, text);
        *(uint*)((byte*)id + 4) = value;
        *((byte*)id + 8) = isDefault ? (byte)1 : (byte)0;
        return id;
    }

    [Fact]
    public void EntriesAreReadFromTheirNativeRecords()
    {
        var tel = (CContactTel*)Module1.calloc(1, 12);
        // Type is a bit set, so Work and Cell combine with OR and come back as one value.
        Module1.SetTelType(tel, (uint)(ContactTel.TypeEnum.Work | ContactTel.TypeEnum.Cell));
        Module1.SetTelNumber(tel, Ansi("+1 555 0100"));
        var telephone = new ContactTel(tel);
        Assert.Equal((uint)(ContactTel.TypeEnum.Work | ContactTel.TypeEnum.Cell), telephone.Type);
        Assert.Equal("+1 555 0100", telephone.Number);

        var addr = (CContactAddr*)Module1.calloc(1, 36);
        Module1.SetAddressType(addr, (uint)ContactAddr.TypeEnum.Home);
        Module1.SetAddressStreet(addr, Wide("1 Main Street"));
        Module1.SetAddressCity(addr, Wide("Springfield"));
        Module1.SetAddressRegion(addr, Wide("IL"));
        Module1.SetAddressPostcode(addr, Wide("62701"));
        Module1.SetAddressCountry(addr, Wide("USA"));
        // As the asserts below confirm, Note1 is read back as PoBox and Note2 as ExtendedAddress.
        Module1.SetAddressNote1(addr, Wide("PO 12"));
        Module1.SetAddressNote2(addr, Wide("Apt 3"));
        var address = new ContactAddr(addr);
        Assert.Equal((uint)ContactAddr.TypeEnum.Home, address.Type);
        Assert.Equal("1 Main Street", address.Street);
        // City is read through Locality, and Postcode through PostalCode.
        Assert.Equal("Springfield", address.Locality);
        Assert.Equal("IL", address.Region);
        Assert.Equal("62701", address.PostalCode);
        Assert.Equal("USA", address.Country);
        Assert.Equal("PO 12", address.PoBox);
        Assert.Equal("Apt 3", address.ExtendedAddress);

        var email = new ContactEmail(Email((uint)ContactEmail.TypeEnum.Internet, "jane", "example.com"));
        Assert.Equal((uint)ContactEmail.TypeEnum.Internet, email.Type);
        Assert.Equal("jane@example.com", email.Address.FullAddress);

        var im = (CContactIM*)Module1.calloc(1, 12);
        Module1.SetImType(im, (uint)ContactIM.TypeEnum.Business);
        Module1.SetImAddress(im, Wide("jane@chat.example.com"));
        var messaging = new ContactIM(im);
        Assert.Equal((uint)ContactIM.TypeEnum.Business, messaging.Type);
        Assert.Equal("jane@chat.example.com", messaging.Address);
    }

    [Fact]
    public void EachEntryTypeHasItsOwnPreferredFlag()
    {
        // Phones and emails mark a preferred entry with flag value 4, addresses with 0x40 and
        // messaging with 0x20. Value 4 is not preferred for the last two.
        Assert.True(new ContactTel { Type = 4 }.IsPreferred());
        Assert.True(new ContactEmail { Type = 4 }.IsPreferred());
        Assert.True(new ContactAddr { Type = 0x40 }.IsPreferred());
        Assert.False(new ContactAddr { Type = 4 }.IsPreferred());
        Assert.True(new ContactIM { Type = 0x20 }.IsPreferred());
        Assert.False(new ContactIM { Type = 4 }.IsPreferred());
    }

    [Fact]
    public void ContactReadsNamesAndThePreferredEmailFromItsRecord()
    {
        var record = (CContact*)Module1.calloc(1, 124);
        // The properties start at offset 4 and are reset before the first and last names are
        // written at offsets 4 and 8. The email list starts at offset 12.
        Module1.ResetContactProperties((CContactProperties*)((byte*)record + 4));
        Module1.SetString((ATL.ValueHandle*)((byte*)record + 4), "Jane");
        Module1.SetString((ATL.ValueHandle*)((byte*)record + 8), "Doe");
        var emails = (NodeList*)((byte*)record + 12);
        // Each list node is 52 bytes, with the email entry starting 8 bytes in. The second entry's
        // type 5 includes the preferred flag 4, so EmailAddress picks jane even though jd comes
        // first.
        Module1.CopyEmail((CContactEmail*)((byte*)Module1.AddTailNode(emails, 52) + 8), Email(1, "jd", "work.example.com"));
        Module1.CopyEmail((CContactEmail*)((byte*)Module1.AddTailNode(emails, 52) + 8), Email(5, "jane", "example.com"));

        var contact = new ContactRef(record);
        Assert.Equal("Jane", contact.FirstName);
        Assert.Equal("Doe", contact.LastName);
        Assert.Equal("jane@example.com", contact.EmailAddress.FullAddress);

        // A contact built without a record gives empty strings, not null, for both names and the
        // address.
        var empty = new Contact();
        Assert.Equal("", empty.FirstName);
        Assert.Equal("", empty.LastName);
        Assert.Equal("", empty.EmailAddress.FullAddress);
    }

    [Fact]
    public void ContactIdListBecomesManagedIds()
    {
        var list = (ContactBuffer*)Module1.calloc(1, 28);
        // AddHead puts a in front of b, and c goes at the tail, so the expected order is a, b, c.
        Module1.AddTail(list, Id("b", 2, false));
        Module1.AddHead(list, Id("a", 1, true));
        Module1.AddTail(list, Id("c", 3, false));

        var ids = Module1.ToContactIdList((ContactMgr.CContactIdList*)list);
        Assert.Equal(new[] { "a", "b", "c" }, ids.ConvertAll(i => i.m_Id));
        Assert.Equal(new uint[] { 1, 2, 3 }, ids.ConvertAll(i => i.m_Value));
        // Only the id stored with its flag byte set reads back true.
        Assert.Equal(new[] { true, false, false }, ids.ConvertAll(i => i.m_IsDefault));

        // After RemoveAll, the same list converts to an empty managed list, not null.
        Module1.RemoveAll(list);
        Assert.Empty(Module1.ToContactIdList((ContactMgr.CContactIdList*)list));
    }
}
