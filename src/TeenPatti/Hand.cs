/*
 * Holds a Teen Patti hand as its hand rank, base card rank and three card indices. The indexed
 * constructor copies both ranks from the TeenPattiStatics.allHands entry at that index, and
 * ToString prints the rank and card names from the name tables.
 */
using UnityEngine;

namespace TeenPatti
{
	public class Hand
	{
		public byte handRank;
		public byte baseCardRank;
		public byte[] cards;

		public Hand ()
		{
		}

		/// <summary>
		/// cards starts as three zero bytes. ToString reads cards[0] to cards[2], so the
		/// parameterless constructor needs cards assigned before it is printed.
		/// </summary>
		public Hand (byte _rank)
		{
			handRank = TeenPattiStatics.allHands [_rank].handRank;
			baseCardRank = TeenPattiStatics.allHands [_rank].baseCardRank;
			cards = new byte[3];
		}

		public override string ToString ()
		{
			return string.Format ("[{0} : {4}]\n{1},{2},{3}",
				handRank,
				TeenPattiStatics.allCardsName [cards [0]],
				TeenPattiStatics.allCardsName [cards [1]],
				TeenPattiStatics.allCardsName [cards [2]],
				TeenPattiStatics.allHandsName [handRank]);
		}
	
    }
}
