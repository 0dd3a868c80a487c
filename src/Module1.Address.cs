using System;
using System.Text;
using System.Text.RegularExpressions;

internal unsafe partial class Module1
{
	internal static CRfc822Address* ctor(CRfc822Address* p)
	{
		for (int i = 0; i < 20; i += 4)
		{
			ctor((ATL.ValueBox*)((nint)p + i));
		}
		for (int i = 20; i < 36; i += 4)
		{
			ctor((ATL.ValueHandle*)((nint)p + i));
		}
		return p;
	}

	internal static void DestructRfc822Address(CRfc822Address* p)
	{
		for (int i = 0; i < 20; i += 4)
		{
			DestructorH((ATL.ValueBox*)((nint)p + i));
		}
		for (int i = 20; i < 36; i += 4)
		{
			DestructorH((ATL.ValueHandle*)((nint)p + i));
		}
	}

	internal static sbyte* GetRawAddressText(CRfc822Address* p) => GetAnsiChars((ATL.NativeChars*)((nint)p + 12));

	internal static sbyte* GetRawFullAddressText(CRfc822Address* p) => GetAnsiChars((ATL.NativeChars*)((nint)p + 16));

	internal static char* GetCommentText(CRfc822Address* p) => GetWideChars((ATL.NativeTimeZoneId*)((nint)p + 20));

	internal static char* GetDomainText(CRfc822Address* p) => GetWideChars((ATL.NativeTimeZoneId*)((nint)p + 28));

	internal static char* GetNameText(CRfc822Address* p) => GetWideChars((ATL.NativeTimeZoneId*)((nint)p + 24));

	internal static char* GetFullAddressText(CRfc822Address* p) => GetWideChars((ATL.NativeTimeZoneId*)((nint)p + 32));

	/// <summary>
	/// nPart is the offset of the header form to set: 0 the comment, 4 the name, 8 the domain. A
	/// comment may be given decoded or as encoded-words; the wide form 20 bytes further on gets it
	/// decoded, the header form encoded. The name and domain are kept as given. Both address texts
	/// are built again.
	/// </summary>
	internal static void SetAddressPart(CRfc822Address* p, int nPart, char* text)
	{
		string value = new string(text);
		if (nPart == 0)
		{
			value = DecodeWords(value);
		}
		SetString((ATL.ValueHandle*)((nint)p + 20 + nPart), value);
		SetString((ATL.ValueBox*)((nint)p + nPart), nPart == 0 ? EncodeWords(value) : value);

		string address = JoinAddress(GetString((ATL.ValueBox*)((nint)p + 4)), GetString((ATL.ValueBox*)((nint)p + 8)));
		SetString((ATL.ValueBox*)((nint)p + 12), address);
		SetString((ATL.ValueBox*)((nint)p + 16), JoinFullAddress(GetString((ATL.ValueBox*)p), address));
		address = JoinAddress(GetString((ATL.ValueHandle*)((nint)p + 24)), GetString((ATL.ValueHandle*)((nint)p + 28)));
		SetString((ATL.ValueHandle*)((nint)p + 32), JoinFullAddress(GetString((ATL.ValueHandle*)((nint)p + 20)), address));
	}

	private static string JoinAddress(string name, string domain) => domain.Length == 0 ? name : name + "@" + domain;

	/// <summary>
	/// A comment that holds one of the RFC 5322 specials is quoted.
	/// </summary>
	private static string JoinFullAddress(string comment, string address)
	{
		if (comment.Length == 0)
		{
			return address;
		}
		if (comment.IndexOfAny("()<>[]:;@\\,.\"".ToCharArray()) >= 0)
		{
			comment = "\"" + comment.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}
		return comment + " <" + address + ">";
	}

	/// <summary>
	/// Text that is printable ASCII stays as it is; other text becomes UTF-8 "B" encoded-words
	/// (RFC 2047) of at most 75 characters, a character never split between two words.
	/// </summary>
	internal static string EncodeWords(string text)
	{
		bool plain = true;
		foreach (char c in text)
		{
			plain &= c >= ' ' && c < 127;
		}
		if (plain)
		{
			return text;
		}
		var words = new StringBuilder();
		for (int start = 0, end = 0; start < text.Length; start = end)
		{
			int count = 0;
			while (end < text.Length)
			{
				int n = char.IsSurrogatePair(text, end) ? 2 : 1;
				int bytes = Encoding.UTF8.GetByteCount(text.Substring(end, n));
				if (count + bytes > 45)
				{
					break;
				}
				count += bytes;
				end += n;
			}
			words.Append(words.Length != 0 ? " " : "").Append("=?UTF-8?B?");
			words.Append(System.Convert.ToBase64String(Encoding.UTF8.GetBytes(text.Substring(start, end - start)))).Append("?=");
		}
		return words.ToString();
	}

	private static readonly Regex EncodedWord = new Regex(@"=\?([^?*\s]+)(\*[^?\s]*)?\?([BbQq])\?([^?\s]*)\?=(\s+(?==\?))?");

	/// <summary>
	/// Decodes the encoded-words (RFC 2047) in text; the white space between two of them goes. A
	/// word with an unknown charset or bad data stays as it is.
	/// </summary>
	internal static string DecodeWords(string text)
	{
		return EncodedWord.Replace(text, m =>
		{
			try
			{
				string data = m.Groups[4].Value;
				byte[] bytes;
				if (m.Groups[3].Value == "B" || m.Groups[3].Value == "b")
				{
					bytes = System.Convert.FromBase64String(data);
				}
				else
				{
					var q = new System.Collections.Generic.List<byte>();
					for (int i = 0; i < data.Length; i++)
					{
						if (data[i] == '=' && i + 2 < data.Length)
						{
							q.Add(System.Convert.ToByte(data.Substring(i + 1, 2), 16));
							i += 2;
						}
						else
						{
							q.Add(data[i] == '_' ? (byte)' ' : (byte)data[i]);
						}
					}
					bytes = q.ToArray();
				}
				return Encoding.GetEncoding(m.Groups[1].Value).GetString(bytes);
			}
			catch (Exception)
			{
				return m.Value;
			}
		});
	}

	/// <summary>
	/// A new header of the given name whose value is carried as encoded-words where it needs them.
	/// </summary>
	internal static CMailHeader* NewMailHeader(sbyte* name, char* value)
	{
		CMailHeader* p = (CMailHeader*)calloc(1, 16);
		ctor((ATL.ValueBox*)((nint)p + 12), name);
		ctor((ATL.ValueHandle*)((nint)p + 8), value);
		SetString((ATL.ValueBox*)((nint)p + 4), EncodeWords(new string(value)));
		return p;
	}

	internal static void DestructMailHeader(CMailHeader* p)
	{
		DestructorH((ATL.ValueBox*)((nint)p + 4));
		DestructorH((ATL.ValueHandle*)((nint)p + 8));
		DestructorH((ATL.ValueBox*)((nint)p + 12));
	}

	internal static void* DestroyMailHeader(CMailHeader* p, uint s)
	{
		DestructMailHeader(p);
		if ((s & 1) != 0)
		{
			operatorDelete(p);
		}
		return p;
	}

	internal static void DestructAddressHeader(CAddressHeader* p)
	{
		int entry = *(int*)((nint)p + 16);
		while (entry != 0)
		{
			int next = *(int*)(entry + 36);
			DestructRfc822Address((CRfc822Address*)entry);
			operatorDelete((void*)entry);
			entry = next;
		}
		*(int*)((nint)p + 16) = 0;
		DestructMailHeader((CMailHeader*)p);
	}

	/// <summary>
	/// The unrecognized parameters are a list in the layout of src/Module1.ValueLists.cs (head at 4,
	/// blocks at 20), each element a wide string at 8 of its node.
	/// </summary>
	internal static void DestructParameterizedHeader(CParameterizedHeader* p)
	{
		nint list = (nint)p + 20;
		for (int node = *(int*)(list + 4); node != 0; node = *(int*)node)
		{
			DestructorH((ATL.ValueHandle*)(node + 8));
		}
		ClearNodeListChain((NodeList*)list);
		DestructorH((ATL.ValueHandle*)((nint)p + 16));
		DestructMailHeader((CMailHeader*)p);
	}

	/// <summary>
	/// Adds a copy of Header at the end of the body part's headers.
	/// </summary>
	internal static void AddHeader(CMessageMaker.CBodyPart* p, CMailHeader* Header)
	{
		CMailHeader* copy = (CMailHeader*)calloc(1, 16);
		CopyMailHeader(copy, Header);
		int* link = (int*)calloc(1, 8);
		link[1] = (int)copy;
		int* last = (int*)p;
		while (*last != 0)
		{
			last = (int*)*last;
		}
		*last = (int)link;
	}

	internal static bool AddHeader(CMessageMaker.CBodyPart* p, sbyte* HeaderName, char* HeaderValue)
	{
		CMailHeader* header = NewMailHeader(HeaderName, HeaderValue);
		AddHeader(p, header);
		DestroyMailHeader(header, 1);
		return true;
	}

	internal static void DestructMessageMaker(CMessageMaker* p)
	{
		int link = *(int*)((nint)p + 4);
		while (link != 0)
		{
			int next = *(int*)link;
			DestroyMailHeader((CMailHeader*)*(int*)(link + 4), 1);
			operatorDelete((void*)link);
			link = next;
		}
		*(int*)((nint)p + 4) = 0;
	}

	/// <summary>
	/// The envelope maker holds nothing of its own to release.
	/// </summary>
	internal static void DestructEnvelopeMaker(CEnvelopeMaker* p)
	{
	}
}
