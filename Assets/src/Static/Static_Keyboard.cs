/*
 * Maps arrow-key presses to moves across a per-game grid of string labels, and holds a set of
 * globally settable key bindings. MovementGrid builds a fresh rectangular string array for a
 * GameType and, for some games, a BoardType. GetNextPosition uses that array to step a (row,
 * column) cursor one cell in the arrow's direction, wrapping at the edges and skipping any cell
 * labelled "blank". MovementGridItem turns a position into the label at that cell. Apart from the
 * key properties nothing is stored between calls, so the caller keeps the cursor and passes each
 * result back in as the next currentPosition.
 */
using System;
using UnityEngine;

namespace Static
{
    /// <summary>
    /// Static class, so every member is shared process-wide. The key properties are plain
    /// read-write statics with no change notification, and a new value applies to any code that
    /// reads the property afterwards.
    /// </summary>
    public static class Static_Keyboard
    {
        /// <summary>
        /// Defaults are assigned by property initializers when the class is first used. Any code
        /// may overwrite them through the setter, and nothing here checks whether two properties
        /// end up holding the same KeyCode.
        /// </summary>
        public static KeyCode Key_Bet { get; set; } = KeyCode.F6;
        public static KeyCode Key_Clear { get; set; } = KeyCode.F5;
        public static KeyCode Key_Repeat { get; set; } = KeyCode.R;
        public static KeyCode Key_Double { get; set; } = KeyCode.D;
        /// <summary>
        /// KeyCode.KeypadEnter is the numeric-keypad Enter, a different KeyCode from
        /// KeyCode.Return, so with this default the main Enter key does not match this binding.
        /// </summary>
        public static KeyCode Key_Claim { get; set; } = KeyCode.KeypadEnter;
        public static KeyCode Key_Barcode { get; set; } = KeyCode.B;
        public static KeyCode Key_Ticket { get; set; } = KeyCode.T;
        public static KeyCode Key_Log { get; set; } = KeyCode.L;
        public static KeyCode Key_Close { get; set; } = KeyCode.Escape;
        public static KeyCode Key_Minimize { get; set; } = KeyCode.M;
        public static KeyCode Key_BoardChange { get; set; } = KeyCode.Tab;
        public static KeyCode Key_CancelTicket { get; set; } = KeyCode.F1;
        /// <summary>
        /// Returns the cell reached from currentPosition by one arrow press on the grid for
        /// gameType and boardType. Item1 is the zero-based row and Item2 the zero-based column.
        /// currentPosition must lie inside that grid. The pair must also be one that MovementGrid
        /// handles, since a null grid fails at the first GetUpperBound call. The Tuple passed in is
        /// not changed, because Tuple is immutable.
        /// </summary>
        public static Tuple<int, int> GetNextPosition(KeyCode key , Tuple<int, int> currentPosition, BoardType boardType , GameType gameType)
        {
            // A new grid is allocated on every call, so the whole table is rebuilt for each key
            // press.
            string[,] array2D = MovementGrid(gameType, boardType);
            // GetUpperBound gives the last valid index, not the length. For a 1 by 10 grid,
            // maxRows is 0 and maxCols is 9, which is why the wrap checks below compare with ==
            // against these values.
            int maxRows = array2D.GetUpperBound(0);
            int maxCols = array2D.GetUpperBound(1);

            // Starts as a copy of the input. For a non-arrow key, the loop condition then tests
            // the current cell and the same coordinates come back in a new Tuple.
            Tuple<int, int> newPosition = new Tuple<int, int>(currentPosition.Item1 , currentPosition.Item2);

            // do-while so at least one step is taken. The loop repeats the same direction from
            // each blank cell it lands on, so a run of blanks is crossed in one call. Example on
            // the DoubleTwist grid (11 rows, 13 columns): Right from (0,10) goes to (0,11) blank,
            // then (0,12) blank, wraps to (0,0) blank, and stops at (0,1), which is "c_0_3".
            do
            {
                // Only the four arrow keys change newPosition. Any other KeyCode matches no case
                // and leaves the copy made above.
                switch (key)
                {
                    // Left at column 0 wraps to the last column of the same row; otherwise the
                    // column drops by one.
                    case KeyCode.LeftArrow:
                        if (currentPosition.Item2 == 0)
                            newPosition = new Tuple<int, int>(currentPosition.Item1, maxCols);
                        else
                            newPosition = new Tuple<int, int>(currentPosition.Item1, currentPosition.Item2 - 1);
                        break;
                    // Right at the last column wraps to column 0 of the same row, not to the next
                    // row. On a 13-column grid, Right from column 12 gives column 0.
                    case KeyCode.RightArrow:
                        if (currentPosition.Item2 == maxCols)
                            newPosition = new Tuple<int, int>(currentPosition.Item1, 0);
                        else
                            newPosition = new Tuple<int, int>(currentPosition.Item1, currentPosition.Item2 + 1);
                        break;
                    // Up at row 0 wraps to the bottom row of the same column. On the DoubleTwist
                    // grid, Up from (1,0) lands on the blank (0,0), and the loop repeats Up from
                    // there and wraps to (10,0), which is "r_9_3".
                    case KeyCode.UpArrow:
                        if (currentPosition.Item1 == 0)
                            newPosition = new Tuple<int, int>(maxRows, currentPosition.Item2);
                        else
                            newPosition = new Tuple<int, int>(currentPosition.Item1 - 1, currentPosition.Item2);
                        break;
                    // Down at the bottom row wraps to row 0. On a one-row grid such as
                    // Spin_to_Win, maxRows is 0, so Up and Down both map row 0 back to row 0 and
                    // the position is unchanged.
                    case KeyCode.DownArrow:
                        if (currentPosition.Item1 == maxRows)
                            newPosition = new Tuple<int, int>(0, currentPosition.Item2);
                        else
                            newPosition = new Tuple<int, int>(currentPosition.Item1 + 1, currentPosition.Item2 );
                        break;
                }
                // Continuing from the new cell makes the next pass step onward from a blank in the
                // same direction, instead of restarting from the caller's position.
                currentPosition = newPosition;
            }
            while (array2D[newPosition.Item1, newPosition.Item2] == "blank");

            // The result is always a Tuple created in this method, never the instance passed in.
            return newPosition;
        }

        /// <summary>
        /// Returns a newly allocated rectangular grid of cell labels, with rows as the first
        /// dimension. boardType only matters for Andar_Bahar, Triple_Chance/TripleTwist and LC220;
        /// every other listed game ignores it. Returns null for a GameType with no case here, and
        /// for a boardType that a game's inner switch does not list. Within this class, labels are
        /// only compared against "blank"; MovementGridItem passes every other label through
        /// unchanged.
        /// </summary>
        private static string[,] MovementGrid(GameType gameType, BoardType boardType)
        {
            // Case labels stacked on one body give those games identical grids, so a change to one
            // body applies to all of them.
            switch (gameType)
            {
                // One row of ten cells with no blanks. Up and Down never change the row, and
                // Left/Right wrap between the first and last cell.
                case GameType.Spin_to_Win:
                case GameType.Spin2WinTwist:
                    return new string[,]
                    {
                         {"0/1","1/1","2/1","3/1","4/1","5/1","6/1","7/1","8/1","9/1" },
                    };
                // The result depends on boardType. SingleBoard gives the same one-row grid as
                // Spin_to_Win, DoubleBoard gives an 11 by 11 grid, and every TripleBoard value
                // reaches the inner default and yields null.
                case GameType.Andar_Bahar:
                    switch (boardType)
                    {
                        case BoardType.SingleBoard:
                            return new string[,]
                            {
                                 {"0/1","1/1","2/1","3/1","4/1","5/1","6/1","7/1","8/1","9/1" },
                            };
                        // The top row and left column hold header labels around a 10 by 10 body,
                        // and their shared corner (0,0) is "blank". Left from (0,1) therefore
                        // passes (0,0) and wraps to (0,10), which is "c_9_3".
                        case BoardType.DoubleBoard:
                            return new string[,]
                            {
                                 {"blank","c_0_3","c_1_3","c_2_3","c_3_3","c_4_3","c_5_3","c_6_3","c_7_3","c_8_3","c_9_3" },
                                 {"r_0_3","00/3","01/3","02/3","03/3","04/3","05/3","06/3","07/3","08/3","09/3" },
                                 {"r_1_3","10/3","11/3","12/3","13/3","14/3","15/3","16/3","17/3","18/3","19/3" },
                                 {"r_2_3","20/3","21/3","22/3","23/3","24/3","25/3","26/3","27/3","28/3","29/3" },
                                 {"r_3_3","30/3","31/3","32/3","33/3","34/3","35/3","36/3","37/3","38/3","39/3" },
                                 {"r_4_3","40/3","41/3","42/3","43/3","44/3","45/3","46/3","47/3","48/3","49/3" },
                                 {"r_5_3","50/3","51/3","52/3","53/3","54/3","55/3","56/3","57/3","58/3","59/3" },
                                 {"r_6_3","60/3","61/3","62/3","63/3","64/3","65/3","66/3","67/3","68/3","69/3" },
                                 {"r_7_3","70/3","71/3","72/3","73/3","74/3","75/3","76/3","77/3","78/3","79/3" },
                                 {"r_8_3","80/3","81/3","82/3","83/3","84/3","85/3","86/3","87/3","88/3","89/3" },
                                 {"r_9_3","90/3","91/3","92/3","93/3","94/3","95/3","96/3","97/3","98/3","99/3" },

                            };
                        // A null grid cannot be read, so callers must pair Andar_Bahar with
                        // SingleBoard or DoubleBoard only.
                        default:
                            return null;
                    }
                // Ignores boardType. The grid is 11 rows by 13 columns: the Andar_Bahar
                // double-board layout plus two extra columns on the right, whose top-row cells are
                // "blank". Down from (10,12) wraps to the blank (0,12) and continues to (1,12),
                // which is "0/1".
                case GameType.DoubleTwist:
                    return new string[,]
                    {
                         {"blank","c_0_3","c_1_3","c_2_3","c_3_3","c_4_3","c_5_3","c_6_3","c_7_3","c_8_3","c_9_3","blank","blank" },
                         {"r_0_3","00/3","01/3","02/3","03/3","04/3","05/3","06/3","07/3","08/3","09/3","0/2","0/1" },
                         {"r_1_3","10/3","11/3","12/3","13/3","14/3","15/3","16/3","17/3","18/3","19/3","1/2","1/1" },
                         {"r_2_3","20/3","21/3","22/3","23/3","24/3","25/3","26/3","27/3","28/3","29/3","2/2","2/1" },
                         {"r_3_3","30/3","31/3","32/3","33/3","34/3","35/3","36/3","37/3","38/3","39/3","3/2","3/1" },
                         {"r_4_3","40/3","41/3","42/3","43/3","44/3","45/3","46/3","47/3","48/3","49/3","4/2","4/1" },
                         {"r_5_3","50/3","51/3","52/3","53/3","54/3","55/3","56/3","57/3","58/3","59/3","5/2","5/1" },
                         {"r_6_3","60/3","61/3","62/3","63/3","64/3","65/3","66/3","67/3","68/3","69/3","6/2","6/1" },
                         {"r_7_3","70/3","71/3","72/3","73/3","74/3","75/3","76/3","77/3","78/3","79/3","7/2","7/1" },
                         {"r_8_3","80/3","81/3","82/3","83/3","84/3","85/3","86/3","87/3","88/3","89/3","8/2","8/1" },
                         {"r_9_3","90/3","91/3","92/3","93/3","94/3","95/3","96/3","97/3","98/3","99/3","9/2","9/1" },
                    };
                // Triple_Chance and TripleTwist share every board below, and every declared
                // BoardType value has a case here. Unlike the double boards above, these put the
                // header row at the bottom rather than the top.
                case GameType.Triple_Chance:
                case GameType.TripleTwist:
                    switch (boardType)
                    {
                        // Same one-row, ten-cell layout as Spin_to_Win, with no blanks.
                        case BoardType.SingleBoard:
                            return new string[,]
                            {
                                  {"0/1","1/1","2/1","3/1","4/1","5/1","6/1","7/1","8/1","9/1" },
                            };
                        // 11 by 11, with row labels in the first column, column labels in the last
                        // row, and "blank" at the bottom-left corner (10,0). Down from (9,0) lands
                        // on it and wraps to (0,0). Left from (10,1) lands on it and wraps to
                        // (10,10).
                        case BoardType.DoubleBoard:
                            return new string[,]
                            {
                                 {"r_0_2","00/2","01/2","02/2","03/2","04/2","05/2","06/2","07/2","08/2","09/2",  },
                                 {"r_1_2","10/2","11/2","12/2","13/2","14/2","15/2","16/2","17/2","18/2","19/2",  },
                                 {"r_2_2","20/2","21/2","22/2","23/2","24/2","25/2","26/2","27/2","28/2","29/2",  },
                                 {"r_3_2","30/2","31/2","32/2","33/2","34/2","35/2","36/2","37/2","38/2","39/2",  },
                                 {"r_4_2","40/2","41/2","42/2","43/2","44/2","45/2","46/2","47/2","48/2","49/2",  },
                                 {"r_5_2","50/2","51/2","52/2","53/2","54/2","55/2","56/2","57/2","58/2","59/2",  },
                                 {"r_6_2","60/2","61/2","62/2","63/2","64/2","65/2","66/2","67/2","68/2","69/2",  },
                                 {"r_7_2","70/2","71/2","72/2","73/2","74/2","75/2","76/2","77/2","78/2","79/2",  },
                                 {"r_8_2","80/2","81/2","82/2","83/2","84/2","85/2","86/2","87/2","88/2","89/2",  },
                                 {"r_9_2","90/2","91/2","92/2","93/2","94/2","95/2","96/2","97/2","98/2","99/2",  },

                                 {"blank","c_0_2","c_1_2","c_2_2","c_3_2","c_4_2","c_5_2","c_6_2","c_7_2","c_8_2","c_9_2" },
                            };
                        // The ten TripleBoard_n grids share one 11 by 11 shape. Row labels sit in
                        // the last column, column labels in the last row, and "blank" at the
                        // bottom-right corner (10,10). They differ only in the leading digit of
                        // the body labels, which equals n. Right from (10,9) lands on the corner
                        // and wraps to (10,0), and Down from (9,10) lands on it and wraps to
                        // (0,10).
                        case BoardType.TripleBoard_0:
                            return new string[,]
                            {
                                 {"000/3","001/3","002/3","003/3","004/3","005/3","006/3","007/3","008/3","009/3","r_0_3"  },
                                 {"010/3","011/3","012/3","013/3","014/3","015/3","016/3","017/3","018/3","019/3","r_1_3"  },
                                 {"020/3","021/3","022/3","023/3","024/3","025/3","026/3","027/3","028/3","029/3","r_2_3"  },
                                 {"030/3","031/3","032/3","033/3","034/3","035/3","036/3","037/3","038/3","039/3","r_3_3"  },
                                 {"040/3","041/3","042/3","043/3","044/3","045/3","046/3","047/3","048/3","049/3","r_4_3"  },
                                 {"050/3","051/3","052/3","053/3","054/3","055/3","056/3","057/3","058/3","059/3","r_5_3"  },
                                 {"060/3","061/3","062/3","063/3","064/3","065/3","066/3","067/3","068/3","069/3","r_6_3"  },
                                 {"070/3","071/3","072/3","073/3","074/3","075/3","076/3","077/3","078/3","079/3","r_7_3"  },
                                 {"080/3","081/3","082/3","083/3","084/3","085/3","086/3","087/3","088/3","089/3","r_8_3"  },
                                 {"090/3","091/3","092/3","093/3","094/3","095/3","096/3","097/3","098/3","099/3","r_9_3" },

                                 {"c_0_3","c_1_3","c_2_3","c_3_3","c_4_3","c_5_3","c_6_3","c_7_3","c_8_3","c_9_3","blank" },
                            };
                        // Same layout as TripleBoard_0; body labels begin with 1.
                        case BoardType.TripleBoard_1:
                            return new string[,]
                            {
                                 {"100/3","101/3","102/3","103/3","104/3","105/3","106/3","107/3","108/3","109/3","r_0_3"  },
                                 {"110/3","111/3","112/3","113/3","114/3","115/3","116/3","117/3","118/3","119/3","r_1_3"  },
                                 {"120/3","121/3","122/3","123/3","124/3","125/3","126/3","127/3","128/3","129/3","r_2_3"  },
                                 {"130/3","131/3","132/3","133/3","134/3","135/3","136/3","137/3","138/3","139/3","r_3_3"  },
                                 {"140/3","141/3","142/3","143/3","144/3","145/3","146/3","147/3","148/3","149/3","r_4_3"  },
                                 {"150/3","151/3","152/3","153/3","154/3","155/3","156/3","157/3","158/3","159/3","r_5_3"  },
                                 {"160/3","161/3","162/3","163/3","164/3","165/3","166/3","167/3","168/3","169/3","r_6_3"  },
                                 {"170/3","171/3","172/3","173/3","174/3","175/3","176/3","177/3","178/3","179/3","r_7_3"  },
                                 {"180/3","181/3","182/3","183/3","184/3","185/3","186/3","187/3","188/3","189/3","r_8_3"  },
                                 {"190/3","191/3","192/3","193/3","194/3","195/3","196/3","197/3","198/3","199/3","r_9_3" },

                                 {"c_0_3","c_1_3","c_2_3","c_3_3","c_4_3","c_5_3","c_6_3","c_7_3","c_8_3","c_9_3","blank" },
                            };
                        // Same layout as TripleBoard_0; body labels begin with 2.
                        case BoardType.TripleBoard_2:
                            return new string[,]
                            {
                                 {"200/3","201/3","202/3","203/3","204/3","205/3","206/3","207/3","208/3","209/3","r_0_3"  },
                                 {"210/3","211/3","212/3","213/3","214/3","215/3","216/3","217/3","218/3","219/3","r_1_3"  },
                                 {"220/3","221/3","222/3","223/3","224/3","225/3","226/3","227/3","228/3","229/3","r_2_3"  },
                                 {"230/3","231/3","232/3","233/3","234/3","235/3","236/3","237/3","238/3","239/3","r_3_3"  },
                                 {"240/3","241/3","242/3","243/3","244/3","245/3","246/3","247/3","248/3","249/3","r_4_3"  },
                                 {"250/3","251/3","252/3","253/3","254/3","255/3","256/3","257/3","258/3","259/3","r_5_3"  },
                                 {"260/3","261/3","262/3","263/3","264/3","265/3","266/3","267/3","268/3","269/3","r_6_3"  },
                                 {"270/3","271/3","272/3","273/3","274/3","275/3","276/3","277/3","278/3","279/3","r_7_3"  },
                                 {"280/3","281/3","282/3","283/3","284/3","285/3","286/3","287/3","288/3","289/3","r_8_3"  },
                                 {"290/3","291/3","292/3","293/3","294/3","295/3","296/3","297/3","298/3","299/3","r_9_3" },

                                 {"c_0_3","c_1_3","c_2_3","c_3_3","c_4_3","c_5_3","c_6_3","c_7_3","c_8_3","c_9_3","blank" },
                            };
                        // Same layout as TripleBoard_0; body labels begin with 3.
                        case BoardType.TripleBoard_3:
                            return new string[,]
                            {
                                 {"300/3","301/3","302/3","303/3","304/3","305/3","306/3","307/3","308/3","309/3","r_0_3"  },
                                 {"310/3","311/3","312/3","313/3","314/3","315/3","316/3","317/3","318/3","319/3","r_1_3"  },
                                 {"320/3","321/3","322/3","323/3","324/3","325/3","326/3","327/3","328/3","329/3","r_2_3"  },
                                 {"330/3","331/3","332/3","333/3","334/3","335/3","336/3","337/3","338/3","339/3","r_3_3"  },
                                 {"340/3","341/3","342/3","343/3","344/3","345/3","346/3","347/3","348/3","349/3","r_4_3"  },
                                 {"350/3","351/3","352/3","353/3","354/3","355/3","356/3","357/3","358/3","359/3","r_5_3"  },
                                 {"360/3","361/3","362/3","363/3","364/3","365/3","366/3","367/3","368/3","369/3","r_6_3"  },
                                 {"370/3","371/3","372/3","373/3","374/3","375/3","376/3","377/3","378/3","379/3","r_7_3"  },
                                 {"380/3","381/3","382/3","383/3","384/3","385/3","386/3","387/3","388/3","389/3","r_8_3"  },
                                 {"390/3","391/3","392/3","393/3","394/3","395/3","396/3","397/3","398/3","399/3","r_9_3" },

                                 {"c_0_3","c_1_3","c_2_3","c_3_3","c_4_3","c_5_3","c_6_3","c_7_3","c_8_3","c_9_3","blank" },
                            };
                        // Same layout as TripleBoard_0; body labels begin with 4.
                        case BoardType.TripleBoard_4:
                            return new string[,]
                            {
                                 {"400/3","401/3","402/3","403/3","404/3","405/3","406/3","407/3","408/3","409/3","r_0_3"  },
                                 {"410/3","411/3","412/3","413/3","414/3","415/3","416/3","417/3","418/3","419/3","r_1_3"  },
                                 {"420/3","421/3","422/3","423/3","424/3","425/3","426/3","427/3","428/3","429/3","r_2_3"  },
                                 {"430/3","431/3","432/3","433/3","434/3","435/3","436/3","437/3","438/3","439/3","r_3_3"  },
                                 {"440/3","441/3","442/3","443/3","444/3","445/3","446/3","447/3","448/3","449/3","r_4_3"  },
                                 {"450/3","451/3","452/3","453/3","454/3","455/3","456/3","457/3","458/3","459/3","r_5_3"  },
                                 {"460/3","461/3","462/3","463/3","464/3","465/3","466/3","467/3","468/3","469/3","r_6_3"  },
                                 {"470/3","471/3","472/3","473/3","474/3","475/3","476/3","477/3","478/3","479/3","r_7_3"  },
                                 {"480/3","481/3","482/3","483/3","484/3","485/3","486/3","487/3","488/3","489/3","r_8_3"  },
                                 {"490/3","491/3","492/3","493/3","494/3","495/3","496/3","497/3","498/3","499/3","r_9_3" },

                                 {"c_0_3","c_1_3","c_2_3","c_3_3","c_4_3","c_5_3","c_6_3","c_7_3","c_8_3","c_9_3","blank" },
                            };
                        // Same layout as TripleBoard_0; body labels begin with 5.
                        case BoardType.TripleBoard_5:
                            return new string[,]
                            {
                                 {"500/3","501/3","502/3","503/3","504/3","505/3","506/3","507/3","508/3","509/3","r_0_3"  },
                                 {"510/3","511/3","512/3","513/3","514/3","515/3","516/3","517/3","518/3","519/3","r_1_3"  },
                                 {"520/3","521/3","522/3","523/3","524/3","525/3","526/3","527/3","528/3","529/3","r_2_3"  },
                                 {"530/3","531/3","532/3","533/3","534/3","535/3","536/3","537/3","538/3","539/3","r_3_3"  },
                                 {"540/3","541/3","542/3","543/3","544/3","545/3","546/3","547/3","548/3","549/3","r_4_3"  },
                                 {"550/3","551/3","552/3","553/3","554/3","555/3","556/3","557/3","558/3","559/3","r_5_3"  },
                                 {"560/3","561/3","562/3","563/3","564/3","565/3","566/3","567/3","568/3","569/3","r_6_3"  },
                                 {"570/3","571/3","572/3","573/3","574/3","575/3","576/3","577/3","578/3","579/3","r_7_3"  },
                                 {"580/3","581/3","582/3","583/3","584/3","585/3","586/3","587/3","588/3","589/3","r_8_3"  },
                                 {"590/3","591/3","592/3","593/3","594/3","595/3","596/3","597/3","598/3","599/3","r_9_3" },

                                 {"c_0_3","c_1_3","c_2_3","c_3_3","c_4_3","c_5_3","c_6_3","c_7_3","c_8_3","c_9_3","blank" },
                            };
                        // Same layout as TripleBoard_0; body labels begin with 6.
                        case BoardType.TripleBoard_6:
                            return new string[,]
                            {
                                 {"600/3","601/3","602/3","603/3","604/3","605/3","606/3","607/3","608/3","609/3","r_0_3"  },
                                 {"610/3","611/3","612/3","613/3","614/3","615/3","616/3","617/3","618/3","619/3","r_1_3"  },
                                 {"620/3","621/3","622/3","623/3","624/3","625/3","626/3","627/3","628/3","629/3","r_2_3"  },
                                 {"630/3","631/3","632/3","633/3","634/3","635/3","636/3","637/3","638/3","639/3","r_3_3"  },
                                 {"640/3","641/3","642/3","643/3","644/3","645/3","646/3","647/3","648/3","649/3","r_4_3"  },
                                 {"650/3","651/3","652/3","653/3","654/3","655/3","656/3","657/3","658/3","659/3","r_5_3"  },
                                 {"660/3","661/3","662/3","663/3","664/3","665/3","666/3","667/3","668/3","669/3","r_6_3"  },
                                 {"670/3","671/3","672/3","673/3","674/3","675/3","676/3","677/3","678/3","679/3","r_7_3"  },
                                 {"680/3","681/3","682/3","683/3","684/3","685/3","686/3","687/3","688/3","689/3","r_8_3"  },
                                 {"690/3","691/3","692/3","693/3","694/3","695/3","696/3","697/3","698/3","699/3","r_9_3" },

                                 {"c_0_3","c_1_3","c_2_3","c_3_3","c_4_3","c_5_3","c_6_3","c_7_3","c_8_3","c_9_3","blank" },
                            };
                        // Same layout as TripleBoard_0; body labels begin with 7.
                        case BoardType.TripleBoard_7:
                            return new string[,]
                            {
                                 {"700/3","701/3","702/3","703/3","704/3","705/3","706/3","707/3","708/3","709/3","r_0_3"  },
                                 {"710/3","711/3","712/3","713/3","714/3","715/3","716/3","717/3","718/3","719/3","r_1_3"  },
                                 {"720/3","721/3","722/3","723/3","724/3","725/3","726/3","727/3","728/3","729/3","r_2_3"  },
                                 {"730/3","731/3","732/3","733/3","734/3","735/3","736/3","737/3","738/3","739/3","r_3_3"  },
                                 {"740/3","741/3","742/3","743/3","744/3","745/3","746/3","747/3","748/3","749/3","r_4_3"  },
                                 {"750/3","751/3","752/3","753/3","754/3","755/3","756/3","757/3","758/3","759/3","r_5_3"  },
                                 {"760/3","761/3","762/3","763/3","764/3","765/3","766/3","767/3","768/3","769/3","r_6_3"  },
                                 {"770/3","771/3","772/3","773/3","774/3","775/3","776/3","777/3","778/3","779/3","r_7_3"  },
                                 {"780/3","781/3","782/3","783/3","784/3","785/3","786/3","787/3","788/3","789/3","r_8_3"  },
                                 {"790/3","791/3","792/3","793/3","794/3","795/3","796/3","797/3","798/3","799/3","r_9_3" },

                                 {"c_0_3","c_1_3","c_2_3","c_3_3","c_4_3","c_5_3","c_6_3","c_7_3","c_8_3","c_9_3","blank" },
                            };
                        // Same layout as TripleBoard_0; body labels begin with 8.
                        case BoardType.TripleBoard_8:
                            return new string[,]
                            {
                                 {"800/3","801/3","802/3","803/3","804/3","805/3","806/3","807/3","808/3","809/3","r_0_3"  },
                                 {"810/3","811/3","812/3","813/3","814/3","815/3","816/3","817/3","818/3","819/3","r_1_3"  },
                                 {"820/3","821/3","822/3","823/3","824/3","825/3","826/3","827/3","828/3","829/3","r_2_3"  },
                                 {"830/3","831/3","832/3","833/3","834/3","835/3","836/3","837/3","838/3","839/3","r_3_3"  },
                                 {"840/3","841/3","842/3","843/3","844/3","845/3","846/3","847/3","848/3","849/3","r_4_3"  },
                                 {"850/3","851/3","852/3","853/3","854/3","855/3","856/3","857/3","858/3","859/3","r_5_3"  },
                                 {"860/3","861/3","862/3","863/3","864/3","865/3","866/3","867/3","868/3","869/3","r_6_3"  },
                                 {"870/3","871/3","872/3","873/3","874/3","875/3","876/3","877/3","878/3","879/3","r_7_3"  },
                                 {"880/3","881/3","882/3","883/3","884/3","885/3","886/3","887/3","888/3","889/3","r_8_3"  },
                                 {"890/3","891/3","892/3","893/3","894/3","895/3","896/3","897/3","898/3","899/3","r_9_3" },

                                 {"c_0_3","c_1_3","c_2_3","c_3_3","c_4_3","c_5_3","c_6_3","c_7_3","c_8_3","c_9_3","blank" },
                            };
                        // Same layout as TripleBoard_0; body labels begin with 9.
                        case BoardType.TripleBoard_9:
                            return new string[,]
                            {
                                 {"900/3","901/3","902/3","903/3","904/3","905/3","906/3","907/3","908/3","909/3","r_0_3"  },
                                 {"910/3","911/3","912/3","913/3","914/3","915/3","916/3","917/3","918/3","919/3","r_1_3"  },
                                 {"920/3","921/3","922/3","923/3","924/3","925/3","926/3","927/3","928/3","929/3","r_2_3"  },
                                 {"930/3","931/3","932/3","933/3","934/3","935/3","936/3","937/3","938/3","939/3","r_3_3"  },
                                 {"940/3","941/3","942/3","943/3","944/3","945/3","946/3","947/3","948/3","949/3","r_4_3"  },
                                 {"950/3","951/3","952/3","953/3","954/3","955/3","956/3","957/3","958/3","959/3","r_5_3"  },
                                 {"960/3","961/3","962/3","963/3","964/3","965/3","966/3","967/3","968/3","969/3","r_6_3"  },
                                 {"970/3","971/3","972/3","973/3","974/3","975/3","976/3","977/3","978/3","979/3","r_7_3"  },
                                 {"980/3","981/3","982/3","983/3","984/3","985/3","986/3","987/3","988/3","989/3","r_8_3"  },
                                 {"990/3","991/3","992/3","993/3","994/3","995/3","996/3","997/3","998/3","999/3","r_9_3" },

                                 {"c_0_3","c_1_3","c_2_3","c_3_3","c_4_3","c_5_3","c_6_3","c_7_3","c_8_3","c_9_3","blank" },
                            };

                        // All twelve declared BoardType values are listed above, so this is
                        // reached only when an integer that names no member is cast to BoardType.
                        default:
                            return null;
                    }
                // 3 rows by 13 columns with no blanks. Column 0 reads "0/1" in the top row and
                // "00/1" in both rows below, so one label sits at two positions. Left from (1,1)
                // and from (2,1) both reach a cell reading "00/1", and Up or Down within column 0
                // still changes the row index.
                case GameType.Amerikan_Roulette:
                    return new string[,]
                    {
                         {"0/1","3/1","6/1","9/1","12/1","15/1","18/1","21/1","24/1","27/1","30/1","33/1","36/1" },
                         {"00/1","2/1","5/1","8/1","11/1","14/1","17/1","20/1","23/1","26/1","29/1","32/1","35/1"  },
                         {"00/1","1/1","4/1","7/1","10/1","13/1","16/1","19/1","22/1","25/1","28/1","31/1","34/1"  },
                    };
                // Same 3 by 13 layout with "0/1" repeated down all of column 0, so Left from the
                // first body column of any row reaches that label. The three copies are still
                // distinct positions, and Down from (0,0) moves to (1,0) with the same label.
                case GameType.European_Roulette:
                case GameType.RouletteSpin:
                    return new string[,]
                    {
                         {"0/1","3/1","6/1","9/1","12/1","15/1","18/1","21/1","24/1","27/1","30/1","33/1","36/1" },
                         {"0/1","2/1","5/1","8/1","11/1","14/1","17/1","20/1","23/1","26/1","29/1","32/1","35/1"  },
                         {"0/1","1/1","4/1","7/1","10/1","13/1","16/1","19/1","22/1","25/1","28/1","31/1","34/1"  },
                    };
                // A 3 by 5 version of the layout above, also repeating "0/1" down column 0. There
                // are no blanks, so each arrow press moves exactly one cell.
                case GameType.Mini_Roulette:
                    return new string[,]
                    {
                         {"0/1","3/1","6/1","9/1","12/1" },
                         {"0/1","2/1","5/1","8/1","11/1"  },
                         {"0/1","1/1","4/1","7/1","10/1"  },
                    };
                // 4 by 5 with the header row at the bottom and "blank" at (3,0). Card_12Twist
                // below holds the same labels with the header row on top instead, so a position
                // means a different label in each.
                case GameType.Card_Joker:
                    return new string[,]
                    {
                         {"r_0_1","KH/1","KS/1","KD/1","KC/1"},
                         {"r_1_1","QH/1","QS/1","QD/1","QC/1"},
                         {"r_2_1","JH/1","JS/1","JD/1","JC/1"},
                         {"blank","c_0_1","c_1_1","c_2_1","c_3_1"},
                    };
                // 5 by 5 with the header row on top and "blank" at (0,0). Up from (1,0) passes it
                // and wraps to (4,0).
                case GameType.Card_16:
                case GameType.Card16Twist:
                    return new string[,]
                    {
                         {"blank","c_0_1","c_1_1","c_2_1","c_3_1" },
                         {"r_0_1","AH/1","AS/1","AD/1","AC/1" },
                         {"r_1_1","KH/1","KS/1","KD/1","KC/1" },
                         {"r_2_1","QH/1","QS/1","QD/1","QC/1"},
                         {"r_3_1","JH/1","JS/1","JD/1","JC/1" },
                    };
                // 5 rows by 7 columns with the header row on top and "blank" at (0,0). Left from
                // (0,1) passes it and wraps to (0,6), which is "c_5_1".
                case GameType.Card_24:
                    return new string[,]
                    {
                         {"blank","c_0_1","c_1_1","c_2_1","c_3_1","c_4_1","c_5_1" },
                         {"r_0_1","AH/1","KH/1","QH/1","JH/1","10H/1","9H/1" },
                         {"r_1_1","AS/1","KS/1","QS/1","JS/1","10S/1","9S/1" },
                         {"r_2_1","AD/1","KD/1","QD/1","JD/1","10D/1","9D/1" },
                         {"r_3_1","AC/1","KC/1","QC/1","JC/1","10C/1","9C/1" },
                    };
                // 4 by 5 with the header row on top and "blank" at (0,0); it holds the same labels
                // as Card_Joker but arranged in a different order.
                case GameType.Card_12Twist:
                    return new string[,]
                    {
                         {"blank","c_0_1","c_1_1","c_2_1","c_3_1"},
                         {"r_0_1","KH/1","KS/1","KD/1","KC/1"},
                         {"r_1_1","QH/1","QS/1","QD/1","QC/1"},
                         {"r_2_1","JH/1","JS/1","JD/1","JC/1"},
                    };
                // 5 rows by 14 columns with the header row at the bottom and "blank" at (4,0).
                // Down from (3,0) lands on it and wraps to (0,0).
                case GameType.Card52:
                    return new string[,]
                    {
                         {"r_0_1","2H/1","3H/1","4H/1","5H/1","6H/1","7H/1","8H/1","9H/1","10H/1","JH/1","QH/1","KH/1","AH/1" },
                         {"r_1_1","2S/1","3S/1","4S/1","5S/1","6S/1","7S/1","8S/1","9S/1","10S/1","JS/1","QS/1","KS/1","AS/1" },
                         {"r_2_1","2D/1","3D/1","4D/1","5D/1","6D/1","7D/1","8D/1","9D/1","10D/1","JD/1","QD/1","KD/1","AD/1" },
                         {"r_3_1","2C/1","3C/1","4C/1","5C/1","6C/1","7C/1","8C/1","9C/1","10C/1","JC/1","QC/1","KC/1","AC/1" },
                         {"blank","c_0_1","c_1_1","c_2_1","c_3_1","c_4_1","c_5_1","c_6_1","c_7_1","c_8_1","c_9_1","c_10_1","c_11_1","c_12_1" },
                    };
                // 2 by 5 with no header cells or blanks. Right from (0,4) wraps to (0,0) and does
                // not move to the next row.
                case GameType.LC10:
                    return new string[,]
                    {
                         {"1/1","2/1","3/1","4/1","5/1"  },
                         {"6/1","7/1","8/1","9/1","0/1"  },
                    };
                // 4 by 5 with row labels in the last column, column labels in the last row, and
                // the only blank at (3,4).
                case GameType.LC12:
                    return new string[,]
                    {
                         {"1/1","2/1","3/1","4/1", "r_0_1" },
                         {"5/1","6/1","7/1","8/1", "r_1_1" },
                         {"9/1","10/1","11/1","12/1", "r_2_1" },
                         {"c_0_1","c_1_1","c_2_1","c_3_1", "blank" },
                    };
                // 3 by 11 with row labels in the last column and no blanks. The suffix after the
                // slash differs from row to row.
                case GameType.LCAbc:
                    return new string[,]
                    {
                         {"A0/1","A1/1","A2/1","A3/1","A4/1","A5/1","A6/1","A7/1","A8/1","A9/1", "r_0_1" },
                         {"B0/2","B1/2","B2/2","B3/2","B4/2","B5/2","B6/2","B7/2","B8/2","B9/2", "r_1_2" },
                         {"C0/3","C1/3","C2/3","C3/3","C4/3","C5/3","C6/3","C7/3","C8/3","C9/3", "r_2_3" },
                    };
                // 2 by 7 with row labels in the last column and no blanks.
                case GameType.LCHorse:

                    return new string[,]
                    {
                         {"1/1","2/1","3/1","4/1","5/1","6/1","r_0_1" },
                         {"7/1","8/1","9/1","10/1","11/1","12/1","r_1_1"},
                    };
                // 11 rows by 13 columns, with row labels in the last column, column labels in the
                // last row, and "blank" at (10,12). Right from (10,11) passes it and wraps to
                // (10,0).
                case GameType.Card120:
                    return new string[,]
                    {
                         {"A1JC/1","A1JD/1","A1JS/1","A1JH/1","A1QC/1","A1QD/1","A1QS/1","A1QH/1","A1KC/1","A1KD/1","A1KS/1","A1KH/1","r_0_1" },
                         {"A2JC/1","A2JD/1","A2JS/1","A2JH/1","A2QC/1","A2QD/1","A2QS/1","A2QH/1","A2KC/1","A2KD/1","A2KS/1","A2KH/1","r_1_1" },
                         {"A3JC/1","A3JD/1","A3JS/1","A3JH/1","A3QC/1","A3QD/1","A3QS/1","A3QH/1","A3KC/1","A3KD/1","A3KS/1","A3KH/1","r_2_1" },
                         {"A4JC/1","A4JD/1","A4JS/1","A4JH/1","A4QC/1","A4QD/1","A4QS/1","A4QH/1","A4KC/1","A4KD/1","A4KS/1","A4KH/1","r_3_1" },
                         {"A5JC/1","A5JD/1","A5JS/1","A5JH/1","A5QC/1","A5QD/1","A5QS/1","A5QH/1","A5KC/1","A5KD/1","A5KS/1","A5KH/1","r_4_1" },
                         {"B1JC/1","B1JD/1","B1JS/1","B1JH/1","B1QC/1","B1QD/1","B1QS/1","B1QH/1","B1KC/1","B1KD/1","B1KS/1","B1KH/1","r_5_1" },
                         {"B2JC/1","B2JD/1","B2JS/1","B2JH/1","B2QC/1","B2QD/1","B2QS/1","B2QH/1","B2KC/1","B2KD/1","B2KS/1","B2KH/1","r_6_1" },
                         {"B3JC/1","B3JD/1","B3JS/1","B3JH/1","B3QC/1","B3QD/1","B3QS/1","B3QH/1","B3KC/1","B3KD/1","B3KS/1","B3KH/1","r_7_1" },
                         {"B4JC/1","B4JD/1","B4JS/1","B4JH/1","B4QC/1","B4QD/1","B4QS/1","B4QH/1","B4KC/1","B4KD/1","B4KS/1","B4KH/1","r_8_1" },
                         {"B5JC/1","B5JD/1","B5JS/1","B5JH/1","B5QC/1","B5QD/1","B5QS/1","B5QH/1","B5KC/1","B5KD/1","B5KS/1","B5KH/1","r_9_1" },
                         {"c_0_1","c_1_1","c_2_1","c_3_1","c_4_1","c_5_1","c_6_1","c_7_1","c_8_1","c_9_1","c_10_1","c_11_1","blank" },
                    };
                // One row of 13 cells with no blanks.
                case GameType.LCard:
                    return new string[,]
                    {
                         {"A/1","2/1","3/1","4/1","5/1","6/1","7/1","8/1","9/1","10/1","J/1","Q/1","K/1"},
                    };

                // LC220 lists only SingleBoard and TripleBoard_0; any other boardType reaches the
                // inner default and gets null.
                case GameType.LC220:
                    switch (boardType)
                    {
                        case BoardType.SingleBoard:
                            return new string[,]
                            {
                                 {"1/2","2/2","3/2","4/2","5/2","6/2","7/2","8/2","9/2","0/2"  },
                            };
                        // 13 rows by 6 columns: row labels r_0_1 to r_11_1 in the last column,
                        // five column labels in the last row, and "blank" at (12,5). Down from
                        // (11,5) lands on it and wraps to (0,5).
                        case BoardType.TripleBoard_0:
                            return new string[,]
                            {
                                 {"128/1","129/1","120/1","130/1","140/1","r_0_1"      },
                                 {"137/1","138/1","139/1","149/1","159/1","r_1_1"      },
                                 {"146/1","147/1","148/1","158/1","168/1","r_2_1"      },
                                 {"236/1","156/1","157/1","167/1","230/1","r_3_1"      },
                                 {"245/1","237/1","238/1","239/1","249/1","r_4_1"      },
                                 {"290/1","246/1","247/1","248/1","258/1","r_5_1"      },
                                 {"380/1","345/1","256/1","257/1","267/1","r_6_1"      },
                                 {"470/1","390/1","346/1","347/1","348/1","r_7_1"      },
                                 {"489/1","480/1","490/1","356/1","357/1","r_8_1"      },
                                 {"560/1","570/1","580/1","590/1","456/1","r_9_1"      },
                                 {"579/1","589/1","670/1","680/1","690/1","r_10_1"      },
                                 {"678/1","679/1","689/1","789/1","780/1","r_11_1"      },
                                 {"c_0_1","c_1_1","c_2_1","c_3_1","c_4_1"   ,"blank"   },
                            };
                        // Callers must pair LC220 with SingleBoard or TripleBoard_0, since a null
                        // grid cannot be read.
                        default:
                            return null;
                    }
                // Any GameType without a case above, including Unknown, gets null here.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the label at position in the grid for gameType and boardType; for example,
        /// DoubleTwist at (0,1) gives "c_0_3". position should come from GetNextPosition with the
        /// same game and board. An index outside the grid throws IndexOutOfRangeException.
        /// </summary>
        public static string MovementGridItem(GameType gameType, BoardType boardType, Tuple<int, int> position)
        {
            // Unknown returns an empty string before any grid is built, since MovementGrid itself
            // returns null for that value.
            if (gameType == GameType.Unknown) return string.Empty;
            // Builds a whole grid to read one cell. Any other pair that MovementGrid maps to null
            // cannot be indexed here.
            return MovementGrid(gameType, boardType)[position.Item1, position.Item2];
        }


        /// <summary>
        /// Nested in Static_Keyboard, so outside code refers to it as Static_Keyboard.BoardType. In
        /// MovementGrid, only Andar_Bahar, Triple_Chance/TripleTwist and LC220 read it.
        /// </summary>
        public enum BoardType
        {
            /// <summary>
            /// Explicit values fix each member's integer, so TripleBoard_n has the value n + 2; for
            /// example, TripleBoard_9 is 11.
            /// </summary>
            SingleBoard = 0,
            DoubleBoard = 1,
            TripleBoard_0 = 2,
            TripleBoard_1 = 3,
            TripleBoard_2 = 4,
            TripleBoard_3 = 5,
            TripleBoard_4 = 6,
            TripleBoard_5 = 7,
            TripleBoard_6 = 8,
            TripleBoard_7 = 9,
            TripleBoard_8 = 10,
            TripleBoard_9 = 11
        }
    }
}
