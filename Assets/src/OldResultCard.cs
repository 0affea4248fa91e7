/*
 * Shows one draw result as a card. Start sets background visibility and starts the current-result
 * animation. ShowResult hides the card when the result is empty. Otherwise it sets the draw time
 * and multiplier text, and sets the jackpot badge for the two card games that use it. It then
 * renders the result according to the card's own gameType, mostly by finding the result's position
 * in a Static_ResultList list and showing the sprite at that index. The jackpot step is chosen by
 * Static_RuntimeVariable.SelectedGameType, while the rendering switch is chosen by the serialized
 * gameType field.
 */
using UnityEngine;
using UnityEngine.UI;
using Static;

public class OldResultCard : MonoBehaviour{
	/// <summary>
	/// Indexed by the result's position in the list for this card's game type, so the sprite order
	/// must match that list.
	/// </summary>
	[SerializeField]
	public Sprite[] resultImages;
	/// <summary>
	/// Alternate sprites used for Card_Joker and Card_12Twist when a jackpot multiplier is shown;
	/// they are indexed the same way as resultImages.
	/// </summary>
	[SerializeField]
	public Sprite[] resultImages_Snd;
	[SerializeField]
	public Image imgResult;
	[SerializeField]
	public Text txtDrawTime;
	[SerializeField]
	public Text txtMultiply;
	[SerializeField]
	public bool CurrentResult;
	[SerializeField]
	public Text ResultText;
    [SerializeField]
    public Text ResultTextHorse;
    [SerializeField]
	public bool ShowBackground;

	string Result;
	string DrawTime;
	string Multiply;

	/// <summary>
	/// Selects the rendering branch in ShowResult; it is set per card rather than read from the
	/// selected game.
	/// </summary>
	public GameType gameType;

	[SerializeField]
	public Sprite[] resultImagesAonther;
	[SerializeField]
	public Image imgResultAnother;

	[SerializeField]
	private Image jackpotImage;
	/// <summary>
	/// Index 0 is the Card_12Twist "N" badge and indexes 1 to 9 map to 2X through 10X, so ten
	/// sprites are needed.
	/// </summary>
	[SerializeField]
	public Sprite[] jackpotSprites;

	[SerializeField]
	public Text ResultText2;
	[SerializeField]
	public Text ResultText3;

	public void Start () {
		

		Image image = this.GetComponent<Image>();
		if(image != null) {
			image.enabled = ShowBackground;
		}

		if(CurrentResult){
			// A card flagged as the current result needs an Animator on the same object.
			GetComponent<Animator>().SetBool("CurrentResult",true);
		}
	}

	public void ShowResult(string _Result, string _DrawTime, string _Multiply){
		Result = _Result;
		DrawTime = _DrawTime;
		Multiply = _Multiply;
		
			
		// A null or empty result hides the whole card and leaves every text untouched.
		if (string.IsNullOrEmpty(Result))
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
			txtDrawTime.text = DrawTime;

			// The multiplier is blanked for "N", an empty value, or a retailer with ShowJackpot
			// off.
			if (Multiply == "N" || 
				string.IsNullOrEmpty(Multiply) || 
				!Static_RuntimeVariable.Retailer_Data.ShowJackpot)
				txtMultiply.text = "";
			else
				txtMultiply.text = Multiply;

			if (Static_RuntimeVariable.SelectedGameType == GameType.Card_Joker ||
				Static_RuntimeVariable.SelectedGameType == GameType.Card_12Twist)
			{
				if (Multiply == "N" || 
					string.IsNullOrEmpty(Multiply) ||
					Multiply == "K" ||
					!Static_RuntimeVariable.Retailer_Data.ShowJackpot)
				{
					// With Card_12Twist selected, an "N" multiplier shows jackpotSprites[0] with
					// text "K" even when ShowJackpot is off; the other no-jackpot cases hide the
					// badge.
					if (Multiply == "N" && Static_RuntimeVariable.SelectedGameType == GameType.Card_12Twist)
					{
						jackpotImage.sprite = jackpotSprites[0];
						txtMultiply.text = "K";
					}
					else if (jackpotImage != null)
					{
						jackpotImage.gameObject.SetActive(false);
					}
				}
				else
				{
					if (jackpotImage != null)
					{
						jackpotImage.gameObject.SetActive(true);
					}

					// For example, "3X" shows jackpotSprites[2] and the text "3K"; any value
					// outside 2X to 10X hides the badge.
					switch (Multiply)
					{
						case "2X":
							if (jackpotImage != null)
							{
								jackpotImage.sprite = jackpotSprites[1];
							}
							txtMultiply.text = "2K";
							break;
						case "3X":
							if (jackpotImage != null)
							{
								jackpotImage.sprite = jackpotSprites[2];
							}
							txtMultiply.text = "3K";
							break;
						case "4X":
							if (jackpotImage != null)
							{
								jackpotImage.sprite = jackpotSprites[3];
							}
							txtMultiply.text = "4K";
							break;
						case "5X":
							if (jackpotImage != null)
							{
								jackpotImage.sprite = jackpotSprites[4];
							}
							txtMultiply.text = "5K";
							break;
						case "6X":
							if (jackpotImage != null)
							{
								jackpotImage.sprite = jackpotSprites[5];
							}
							txtMultiply.text = "6K";
							break;
						case "7X":
							if (jackpotImage != null)
							{
								jackpotImage.sprite = jackpotSprites[6];
							}
							txtMultiply.text = "7K";
							break;
						case "8X":
							if (jackpotImage != null)
							{
								jackpotImage.sprite = jackpotSprites[7];
							}
							txtMultiply.text = "8K";
							break;
						case "9X":
							if (jackpotImage != null)
							{
								jackpotImage.sprite = jackpotSprites[8];
							}
							txtMultiply.text = "9K";
							break;
						case "10X":
							if (jackpotImage != null)
							{
								jackpotImage.sprite = jackpotSprites[9];
							}
							txtMultiply.text = "10K";
							break;
						default:
							if (jackpotImage != null)
							{
								jackpotImage.gameObject.SetActive(false);
							}
							break;
					}
				}
			}





			switch (gameType)
			{
				
				case GameType.Spin_to_Win:
				case GameType.Spin2WinTwist:
					// IndexOf returns -1 for a result missing from the list, and indexing the
					// sprite array with -1 throws.
					var ResultValue_SC = Static_ResultList.ResultList_SC.IndexOf(Result);
					if (imgResult != null)
					    imgResult.sprite = resultImages[ResultValue_SC];
					// Keeps the first five characters of the draw time, so a shorter value throws.
					txtDrawTime.text = DrawTime.Substring(0, 5);
					break;
				case GameType.Andar_Bahar:
				case GameType.DoubleTwist:
					// Needs at least two characters, each shown separately with the whole result
					// in the third text. Unlike the shared rule above, a hidden multiplier shows
					// as "N" here.
					ResultText.text = _Result[0].ToString();
					ResultText2.text = _Result[1].ToString();
					ResultText3.text = _Result;
					if (Multiply == "N" || 
						string.IsNullOrEmpty(Multiply) ||
						!Static_RuntimeVariable.Retailer_Data.ShowJackpot)
						txtMultiply.text = "N";
					else
						txtMultiply.text = Multiply;
					break;
				case GameType.Triple_Chance:
				case GameType.TripleTwist:
					// For example, "123" renders as "123", "23" and "3" on three lines.
					ResultText.text = _Result + System.Environment.NewLine + _Result.Substring(1, 2) + System.Environment.NewLine + _Result[2];
					break;
				case GameType.Amerikan_Roulette:
					var _ResultValue = Static_ResultList.ResultList_AR.IndexOf(Result);
					imgResult.sprite = resultImages[_ResultValue];
					break;
				case GameType.European_Roulette:
					ResultText.text = _Result;
					ResultText.color = Static_Function.RouletteColorByResult(_Result);
					break;
				case GameType.RouletteSpin:
					ResultText.text = _Result;
					ResultText.color = Static_Function.RouletteColorByResult(_Result, false, false);
					txtDrawTime.text = string.Empty;
					break;
				case GameType.Mini_Roulette:
					ResultText.text = _Result;
					ResultText.color = Static_Function.RouletteColorByResult(_Result, true);
					break;
				case GameType.Card_16:
				case GameType.Card16Twist:
					var ResultValue = Static_ResultList.ResultList_16.IndexOf(Result);
					imgResult.sprite = resultImages[ResultValue];
					// Uses the same jackpot test as the badge block, so an active multiplier
					// switches to the alternate sprite set.
					break;case GameType.Card_Joker:
					var ResultValueJack = Static_ResultList.ResultList_12.IndexOf(Result);
					if (Multiply == "N" || 
						string.IsNullOrEmpty(Multiply) ||
						Multiply == "K" ||
						!Static_RuntimeVariable.Retailer_Data.ShowJackpot)
						imgResult.sprite = resultImages[ResultValueJack];
					else
						imgResult.sprite = resultImages_Snd[ResultValueJack];
			
					break;
				case GameType.Card_24:
					var ResultValue_24 = Static_ResultList.ResultList_24.IndexOf(Result);
					imgResult.sprite = resultImages[ResultValue_24];
					break;
				case GameType.Card_12Twist:	
					var ResultValueTwist = Static_ResultList.ResultList_12Twist.IndexOf(Result);
					if (Multiply == "N" || 
						string.IsNullOrEmpty(Multiply) ||
						Multiply == "K" ||
						!Static_RuntimeVariable.Retailer_Data.ShowJackpot)
						imgResult.sprite = resultImages[ResultValueTwist];
					else
						imgResult.sprite = resultImages_Snd[ResultValueTwist];

					break;
				case GameType.Card52:
					var ResultValue_52 = Static_ResultList.ResultList_52.IndexOf(Result);
					imgResult.sprite = resultImages[ResultValue_52];
					break;
				case GameType.LC10:
					var ResultValue_LC10 = Static_ResultList.ResultList_LC10.IndexOf(Result);
					imgResult.sprite = resultImages[ResultValue_LC10];
					ResultText.text = _Result;
					break;
				case GameType.LC12:
					var ResultValue_LC12 = Static_ResultList.ResultList_LC12.IndexOf(Result);
					imgResult.sprite = resultImages[ResultValue_LC12];
					ResultText.text = _Result;
					if (ResultText != null)
						ResultText.color = Static_Function.LC12ColorByResult(_Result);
					break;
				case GameType.Card120:
                    ResultText.text = _Result;
					
					break;
				case GameType.LCHorse:
					var ResultValue_LCHR = Static_ResultList.ResultList_LCHR.IndexOf(Result);
					imgResult.sprite = resultImages[ResultValue_LCHR];
                    ResultText.text = _Result;
                    ResultTextHorse.text = Static_Function.GetHorseNameByResult(_Result);
                    ResultText.color = Static_Function.LCHorseColorByResult(_Result);
					break;
				
				case GameType.LCard:
					var ResultValue_LCARD = Static_ResultList.ResultList_LCARD.IndexOf(Result);
					imgResult.sprite = resultImages[ResultValue_LCARD];
					// Drops the last two characters before the second lookup; for example, a
					// four-character result is matched on its first two.
					var ResultSubString = Result.Substring(0, Result.Length - 2);
					var ResultValue_LCARD_Only = Static_ResultList.ResultList_LCARD_Only.IndexOf(ResultSubString);
					imgResultAnother.sprite = resultImagesAonther[ResultValue_LCARD_Only]; 
					// LCard and RouletteSpin clear the draw time that was set earlier in this
					// method.
					txtDrawTime.text = string.Empty;
					break;

				case GameType.LC220:
					ResultText.text = Static_Function.GetItemForLC220(_Result, false);
					break;

				case GameType.LCAbc:
					// Takes the second character of each of the first three dash-separated parts;
					// for example, "a1-b2-c3" shows "1", "2" and "3".
					var ResultAbcArray = _Result.Split('-');
					ResultText.text = ResultAbcArray[0][1].ToString();
					ResultText2.text = ResultAbcArray[1][1].ToString();
					ResultText3.text = ResultAbcArray[2][1].ToString();
					break;


			}
		}

	}




}
