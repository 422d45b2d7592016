/*
 * Enumerates PC/SC readers, checks that a chosen reader and a card are present, tells EMV cards
 * from eID cards and returns their data as JSON. Readers are addressed by a string index into
 * Readers.ConnectedReaders, which GetCardReaderList fills, and later checks compare that stored
 * name against a fresh enumeration. GetCardDetails runs the chain GetCardType, CheckCardInserted,
 * CheckCardReaderConnected, and each step opens its own context. EIDCommands also calls GetColdAtr
 * and GetCPLCData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using LorlaTor.CardReader.Data.EID;
using LorlaTor.CardReader.Models;
using LorlaTor.CardReader.Models.EID;
using PCSC;
using PCSC.Iso7816;

namespace LorlaTor.CardReader
{
	public class SmartCardCommands
	{
		public static string GetCardReaderList()
		{
			try
			{
				// Overwrites the shared map even when no reader is found. A null here makes every
				// reader ID invalid until the next call.
				Readers.ConnectedReaders = GenerateCardReaderList();
				if (Readers.ConnectedReaders == null)
				{
					return string.Empty;
				}
			}
			catch (Exception)
			{
				return string.Empty;
			}
			return JsonConvert.SerializeObject(Readers.ConnectedReaders);
		}

		/// <summary>
		/// Keys are the positions 0, 1, 2 in the order PC/SC reports the readers. Null means no
		/// readers or a failure.
		/// </summary>
		private static Dictionary<int, string> GenerateCardReaderList()
		{
			try
			{
				using (ISCardContext context = ContextFactory.Instance.Establish(SCardScope.System))
				{
					string[] readers = context.GetReaders();
					if (readers == null || readers.Length == 0)
					{
						return null;
					}
					Dictionary<int, string> readerList = new Dictionary<int, string>();
					for (int i = 0; i < readers.Length; i++)
					{
						readerList.Add(i, readers[i]);
					}
					return readerList;
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static bool CheckCardReaderConnected(string readerID, out string errorMessage)
		{
			errorMessage = string.Empty;
			// IDs are valid only against the last GetCardReaderList result: with three stored
			// readers, "0" to "2" pass, and "3" or "x" fail with invalidCardReaderID.
			if (Readers.ConnectedReaders == null || !int.TryParse(readerID, out var _) || int.Parse(readerID) >= Readers.ConnectedReaders.Count)
			{
				errorMessage = "invalidCardReaderID";
				return false;
			}
			try
			{
				Dictionary<int, string> readerList = GenerateCardReaderList();
				if (readerList == null || readerList.Count == 0)
				{
					return false;
				}
				// Matches by name, so a reader that changed position in the new list still counts
				// as connected. A reader that went away returns false with no error message.
				if (readerList.ContainsValue(Readers.ConnectedReaders[int.Parse(readerID)]))
				{
					return true;
				}
				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool CheckCardInserted(string readerID, out string errorMessage)
		{
			errorMessage = string.Empty;
			if (!CheckCardReaderConnected(readerID, out var innerErrorMessage))
			{
				errorMessage = innerErrorMessage;
				return false;
			}
			string readerName = Readers.ConnectedReaders[int.Parse(readerID)];
			try
			{
				using (ISCardContext context = ContextFactory.Instance.Establish(SCardScope.System))
				{
					// Any exception from connecting or reading the status gives false. A card
					// counts as present when its ATR has bytes.
					using (new IsoReader(context, readerName, SCardShareMode.Shared, SCardProtocol.Any, false))
					{
						return GetColdAtr(context, readerName).Length != 0;
					}
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static string GetCardType(string readerID, out string errorMessage)
		{
			errorMessage = string.Empty;
			if (!CheckCardInserted(readerID, out var innerErrorMessage))
			{
				errorMessage = innerErrorMessage;
				return "{}";
			}
			string readerName = Readers.ConnectedReaders[int.Parse(readerID)];
			// EMV is tried first, and the eID probe runs only if that returned nothing. "{BEID}"
			// and "{}" are marker strings that GetCardDetails compares against.
			string emvType = EMVCommands.GetEMVType(readerName);
			if (!string.IsNullOrEmpty(emvType))
			{
				return emvType;
			}
			if (EIDCommands.TryReadEIDData(readerName))
			{
				return "{BEID}";
			}
			return "{}";
		}

		public static string GetCardDetails(string readerID, out string errorMessage)
		{
			errorMessage = string.Empty;
			string cardType = GetCardType(readerID, out var innerErrorMessage);
			// An unknown card type with no error gives an empty string and an empty errorMessage.
			if (!string.IsNullOrEmpty(innerErrorMessage) || cardType == "{}")
			{
				errorMessage = innerErrorMessage;
				return string.Empty;
			}
			string readerName = Readers.ConnectedReaders[int.Parse(readerID)];
			return cardType == "{BEID}" ? EIDCommands.ReadEIDData(readerName) : EMVCommands.ReadEMVData(readerName);
		}

		public static byte[] GetColdAtr(ISCardContext context, string readerName)
		{
			return context.GetReaderStatus(readerName).Atr;
		}

		public static byte[] GetCPLCData(IsoReader isoReader)
		{
			// Success is checked as 144, 0, the decimal form of 90 00. Any other status gives an
			// empty array.
			Response dataCommand = GetDataCommand(isoReader, new byte[2] { 159, 127 });
			if (dataCommand.SW1 == 144 && dataCommand.SW2 == 0)
			{
				return dataCommand.GetData();
			}
			return new byte[0];
		}

		private static Response GetDataCommand(IsoReader isoReader, byte[] tag)
		{
			// CLA 128 is 0x80, and P1 and P2 carry the two tag bytes.
			CommandApdu commandApdu = new CommandApdu(IsoCase.Case2Short, isoReader.ActiveProtocol)
			{
				CLA = 128,
				Instruction = InstructionCode.GetData,
				P1 = tag[0],
				P2 = tag[1]
			};
			return isoReader.Transmit(commandApdu);
		}
	}
}
