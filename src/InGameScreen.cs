/*
 * Runs a solitaire table. It deals MAX_CARD card objects into seven columns and a stock, turns
 * drag and click input into moves between columns, the face-up pile and four suit foundations, and
 * keeps the score, move count and timer. A card's place is held both in the lists ListColumns,
 * ListQueues, ListQueueShowings and ListGroups and in the card's own State, ColumnIndex and
 * RowIndex, and each move below updates both. A move records one undoable step through
 * SetLastAction, and afterwards the hint walker, the win check and ProcessResult run in that
 * order. Dealing is a coroutine, and input is accepted only once State becomes Playing 1.5 s
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InGameScreen : ScreenBase
{
    /// <summary>
    /// Set in Awake; other scripts reach this screen through Instance.
    /// </summary>
    private static InGameScreen _instance;
    public static InGameScreen Instance
    {
        get { return InGameScreen._instance; }
        set { InGameScreen._instance = value; }
    }
    public GameObject CardContainer;
    public List<CardController> ListCards { get; set; }
    /// <summary>
    /// Tableau: ListColumns[i] is column i, and a card's RowIndex is its position in that list,
    /// with the last entry on top.
    /// </summary>
    public List<List<CardController>> ListColumns { get; set; }
    /// <summary>
    /// Cards in the current drag; element 0 is the grabbed card and the rest lie on it. It is null
    /// or empty when no drag is running.
    /// </summary>
    public List<CardController> ListCurrentCards { get; set; }
    /// <summary>
    /// Four foundations indexed by (int)Suit; the code treats a card's position in its list as
    /// equal to its Rank.
    /// </summary>
    public List<List<CardController>> ListGroups { get; set; }
    public List<GroupController> ListGroupContainers;
    /// <summary>
    /// Face-down stock; only element 0 is active and clickable.
    /// </summary>
    public List<CardController> ListQueues { get; set; }
    /// <summary>
    /// Face-up pile drawn from the stock; the last element is its top and the only pile card that
    /// can be dragged.
    /// </summary>
    public List<CardController> ListQueueShowings { get; set; }
    /// <summary>
    /// Slots 0 to 2 hold the three visible pile cards and slot 3 is the stock position; SetHand
    /// places all four.
    /// </summary>
    public List<GameObject> ListQueueContainers;
    public GameObject Mask;
    public ButtonRefreshController btnRefreshQueue;

    public UILabel lblMove;
    public UILabel lblScore;
    public UILabel lblTimer;

    public SquareEffectController SquareEffect;
    public CycleEffectController CycleEffect;

    public UILabel lblDebug;

    public UIWidget BOTTOM;
    public ShowHideMenuButton btnShowHideMenu;
    public UITexture Background;

    public Vector3 LastMousePosition { get; set; }
    public CardController SelectedCard { get; set; }

    /// <summary>
    /// A single undo step, overwritten by each move and cleared after an undo or a new deal.
    /// </summary>
    private CardActionData LastAction { get; set; }
    private MatchState State { get; set; }

    public int Score { get; set; }
    /// <summary>
    /// Number of whole 10-second periods already charged with a time penalty.
    /// </summary>
    public int StepTimeSubScore { get; set; }
    private int Move { get; set; }

    /// <summary>
    /// Cards drawn per stock click; 0 is read as 1 at each deal. The score bonuses differ between a
    /// draw of 1 and any other count.
    /// </summary>
    public int NumDrawCard { get; set; }
    public int BackgroundIndex { get; set; }
    public int BackCardIndex { get; set; }

    public bool IsShowMoveTime { get; set; }
    public bool IsShowScore { get; set; }
    public bool IsAutoTapMove { get; set; }
    public bool IsAutoHint { get; set; }
    public bool IsRightHand { get; set; }

    public float ElapsedTime { get; set; }
    /// <summary>
    /// Latest outcome from CheckResult; once it leaves Continue, ProcessResult shows no more popups
    /// until the next deal.
    /// </summary>
    private ResultCode Result { get; set; }
    private List<CardController> ListHintCards { get; set; }
    /// <summary>
    /// ElapsedTime at the last score change other than a time penalty; the auto-hint clock runs
    /// from here.
    /// </summary>
    private float TimeLastScore { get; set; }
    public bool IsShowingBottomMenu { get; set; }

    void Awake()
    {
        // Set before any Start runs, so scripts that read Instance in their own Start find this
        // screen.
        InGameScreen.Instance = this;
        LoadPlayerPrefs();
    }

    private void LoadPlayerPrefs()
    {
        // Flags are stored inverted, with 0 meaning on. A missing key reads as 0, so every option
        // starts on; a missing draw count also reads as 0, and DoStartGame turns it into 1.
        NumDrawCard = PlayerPrefs.GetInt("NumDrawCard");
        IsAutoHint = PlayerPrefs.GetInt("AutoHint") == 0;
        IsAutoTapMove = PlayerPrefs.GetInt("AutoTapMove") == 0;
        IsShowMoveTime = PlayerPrefs.GetInt("ShowMoveTime") == 0;
        IsShowScore = PlayerPrefs.GetInt("ShowScore") == 0;
        IsRightHand = PlayerPrefs.GetInt("RightHand") == 0;
        BackgroundIndex = PlayerPrefs.GetInt("Background");
        BackCardIndex = PlayerPrefs.GetInt("BackCard");
    }

    public void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("NumDrawCard", NumDrawCard);
        // Written with the same inversion LoadPlayerPrefs reads back: true is stored as 0.
        PlayerPrefs.SetInt("AutoHint", IsAutoHint ? 0 : 1);
        PlayerPrefs.SetInt("AutoTapMove", IsAutoTapMove ? 0 : 1);
        PlayerPrefs.SetInt("ShowMoveTime", IsShowMoveTime ? 0 : 1);
        PlayerPrefs.SetInt("ShowScore", IsShowScore ? 0 : 1);
        PlayerPrefs.SetInt("RightHand", IsRightHand ? 0 : 1);
    }

    // Use this for initialization
    void Start()
    {
        SetBackground();
        SetShowLabels();
        // The cards must exist before DoStartGame, because the deal coroutine only rearranges
        // ListCards.
        CreateCards();

        DoStartGame(false);
        IsShowingBottomMenu = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Before the deal finishes and after a win, the timer, penalties and auto hint are frozen.
        if (State != MatchState.Playing)
        {
            return;
        }
        // update time play
        ElapsedTime += Time.deltaTime;
        System.TimeSpan timespan = System.TimeSpan.FromSeconds(ElapsedTime);
        lblTimer.text = string.Format("{0:D2}:{1:D2}", timespan.Minutes, timespan.Seconds);
        // Update Step Score
        int step = (int)timespan.TotalSeconds / 10;

        if (StepTimeSubScore != step)
        {
            StepTimeSubScore = step;
            SetScore();
        }



        // A score (but not the time penalty) resets TimeLastScore, so an auto hint is shown only
        // after 10 s with no score change; setting it here keeps the hint from firing every frame.
        if (IsAutoHint && ElapsedTime - TimeLastScore >= 10)
        {
            TimeLastScore = ElapsedTime;
            OnHintClick();
        }
    }

    public void DoStartGame(bool is_retry)
    {
        // Auto complete turns the mask on; hiding it here lets input through again.
        Mask.SetActive(false);
        ElapsedTime = 0;
        TimeLastScore = 0;
        SetMove(0);
        SetScore(0);
        btnRefreshQueue.Hide();

        // Resetting Result lets ProcessResult show its popups again in this game.
        Result = ResultCode.Continue;

        if (NumDrawCard == 0)
        {
            NumDrawCard = 1;
        }

        // Clearing the drag and undo state keeps a drag or undo from the last game from touching
        // the new deal.
        SelectedCard = null;
        ListCurrentCards = null;
        LastAction = null;
        // With is_retry true, the deal recorded in each card's First* fields is rebuilt; with
        // false, a new shuffle is dealt.
        StartCoroutine(CoInitCards(is_retry));
    }

    /// <summary>
    /// One card object is made per index, once; every later game reuses these same objects.
    /// </summary>
    private void CreateCards()
    {
        ListCards = new List<CardController>();
        for (int i = 0; i < ConfigManager.Instance.MAX_CARD; i++)
        {
            GameObject go_card = Instantiate(Resources.Load("Objects/Card")) as GameObject;
            go_card.transform.parent = CardContainer.transform;
            go_card.transform.localScale = Vector3.one;
            CardController card = go_card.GetComponent<CardController>();
            // Each card is initialised with its loop index, from 0 to MAX_CARD - 1.
            card.Init(i);
            ListCards.Add(card);
        }
    }

    /// <summary>
    /// Reparents every card and clears its rotation and IsInGroup, waits 0.3 s, then deals either
    /// the recorded first layout or a new shuffle. After that it lays out the stock and pile,
    /// empties the foundations and starts the deal animation.
    /// </summary>
    private IEnumerator CoInitCards(bool is_retry)
    {
        foreach (CardController card in ListCards)
        {
            // Clearing IsInGroup lets AddCardToGroup award its foundation bonus again in the new
            // game.
            card.IsInGroup = false;
            card.transform.parent = CardContainer.transform;
            card.transform.localEulerAngles = Vector3.zero;
        }
        yield return new WaitForSeconds(0.3f);
        if (is_retry)
        {
            // restore the first deal
            ListColumns = new List<List<CardController>>();
            int num_card_in_column = 0;
            // Column i holds i + 1 cards, so seven columns take 1+2+...+7 = 28 cards and
            // num_card_in_column ends at 7, not 28; the stock loop runs MAX_CARD - 7 times and
            // relies on the null check to skip indexes that match no card.
            for (int i = 0; i < 7; i++)
            {
                List<CardController> column = new List<CardController>();
                ListColumns.Add(column);
                num_card_in_column++;
                for (int j = 0; j < num_card_in_column; j++)
                {
                    // Each column slot is looked up by the First* fields that a fresh deal
                    // recorded; the result is used without a null check.
                    CardController card_tmp = ListCards.FirstOrDefault(c => c.FirstState == CardState.InColumn &&
                        c.FirstColumnIndex == i && c.FirstRowIndex == j);
                    card_tmp.IconContainer.SetActive(false);
                    card_tmp.SetDepth(j);
                    card_tmp.SetOpen(j == num_card_in_column - 1);
                    card_tmp.SetColumn(i, j, true);
                    column.Add(card_tmp);
                }
            }
            ListQueues = new List<CardController>();

            ListQueueShowings = new List<CardController>();
            // Here num_card_in_column is 7, so for a 52 card deck the loop asks for queue indexes
            // 0..44 while only 24 were recorded; the null check drops the indexes with no card.
            for (int i = 0; i < ConfigManager.Instance.MAX_CARD - num_card_in_column; i++)
            {
                CardController card_tmp = ListCards.FirstOrDefault(c => c.FirstState == CardState.InQueue &&
                    c.FirstQueueIndex == i);
                if (card_tmp != null)
                {
                    card_tmp.IconContainer.SetActive(false);
                    card_tmp.SetOpen(false);
                    card_tmp.SetPosition(ListQueueContainers[3].transform.localPosition);
                    ListQueues.Add(card_tmp);
                    card_tmp.State = CardState.InQueue;
                }
            }
        }
        else
        {
            // re sort cards
            List<int> list_remaining_values = new List<int>();
            for (int i = 0; i < ConfigManager.Instance.MAX_CARD; i++)
            {
                list_remaining_values.Add(i);
            }

            List<int> list_new_cards = new List<int>();
            for (int i = 0; i < ConfigManager.Instance.MAX_CARD; i++)
            {
                // Picks a random remaining value and removes it, so each value from 0 to MAX_CARD
                // - 1 appears once. Example: with 3 values left, a roll of 7 picks index 7 % 3 =
                // 1.
                int rand = UnityEngine.Random.Range(0, 10000) % list_remaining_values.Count;
                list_new_cards.Add(list_remaining_values[rand]);
                list_remaining_values.RemoveAt(rand);
            }

            ListColumns = new List<List<CardController>>();
            int num_card_in_column = 0;
            for (int i = 0; i < 7; i++)
            {
                List<CardController> column = new List<CardController>();
                ListColumns.Add(column);
                num_card_in_column++;
                for (int j = 0; j < num_card_in_column; j++)
                {
                    // Column cards are drawn at random again from the shuffled list, and the
                    // First* fields record where each one went so a retry can rebuild it.
                    int rand = UnityEngine.Random.Range(0, 10000) % list_new_cards.Count;
                    int card_value = list_new_cards[rand];
                    list_new_cards.RemoveAt(rand);
                    var card_tmp = GetCardByValue(card_value);
                    card_tmp.FirstState = CardState.InColumn;
                    card_tmp.FirstColumnIndex = i;
                    card_tmp.FirstRowIndex = j;
                    card_tmp.IconContainer.SetActive(false);
                    card_tmp.SetDepth(j);
                    card_tmp.SetColumn(i, j, true);
                    // Only the last card of each column, row num_card_in_column - 1, starts face
                    // up.
                    card_tmp.SetOpen(j == num_card_in_column - 1);
                    column.Add(card_tmp);
                }
            }
            ListQueues = new List<CardController>();

            ListQueueShowings = new List<CardController>();
            // The MAX_CARD - 28 values left in list_new_cards become the stock, in their order.
            for (int i = 0; i < list_new_cards.Count; i++)
            {
                int card_value = list_new_cards[i];
                CardController card_tmp = GetCardByValue(card_value);
                card_tmp.FirstState = CardState.InQueue;
                card_tmp.IconContainer.SetActive(false);
                card_tmp.SetOpen(false);
                card_tmp.SetPosition(ListQueueContainers[3].transform.localPosition);
                // FirstQueueIndex is the card's stock position, with 0 as the top; the retry
                // branch reads it back.
                card_tmp.FirstQueueIndex = ListQueues.Count;
                ListQueues.Add(card_tmp);
                card_tmp.State = CardState.InQueue;
            }
        }
        // Both calls need ListQueues and ListQueueShowings set. The pile is empty here, so the
        // refresh button ends up hidden.
        InitQueueCards();
        InitQueueShowingCards();
        ListGroups = new List<List<CardController>>();
        for (int i = 0; i < 4; i++)
        {
            ListGroups.Add(new List<CardController>());
        }

        // SetHand repositions the slots and lays out the stock, pile and foundation cards again,
        // so it runs after all the lists exist.
        SetHand(IsRightHand);
        StartCoroutine(CoDistributeCards());
        // Input stays blocked until the deal animation has had 1.5 s.
        AppUtils.DoAction(() =>
        {
            State = MatchState.Playing;
            SoundManager.Instance.Play(SoundCode.START_GAME);
        }, 1.5f);
    }

    /// <summary>
    /// Animates the deal row by row: pass j triggers row j of every column long enough to have one,
    /// then waits 0.1 s, so column 6 gets its seventh card in the last pass.
    /// </summary>
    private IEnumerator CoDistributeCards()
    {
        for (int j = 0; j < 7; j++)
        {
            foreach (var column in ListColumns)
            {
                if (j > column.Count - 1)
                {
                    continue;
                }
                column[j].DoDistribute();
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Only a click on the stock's top card does anything. It moves up to NumDrawCard cards from
    /// the front of the stock to the end of the pile.
    /// </summary>
    public void OnCardClick(CardController clicked_card)
    {
        if (State != MatchState.Playing)
        {
            return;
        }
        if (clicked_card.State != CardState.InQueue)
        {
            return;
        }
        int element_index = ListQueues.IndexOf(clicked_card);
        if (element_index != 0)
        {
            return;
        }
        if (clicked_card.IsMoving)
        {
            return;
        }
        List<CardController> draw_cards = new List<CardController>();
        // collect draw
        int limit = Mathf.Min(NumDrawCard, ListQueues.Count);
        for(int i =0;i < limit; i++)
        {
            draw_cards.Add(ListQueues[i]);
        }

        // Recorded while the cards are still InQueue, which sends undo down its stock branch; that
        // branch does not read the data value.
        SetLastAction(draw_cards, ListQueueShowings.Count);
        foreach(var card in draw_cards)
        {
            ListQueueShowings.Add(card);
            ListQueues.Remove(card);
        }
        // InitQueueShowingCards marks the drawn cards ShowInQueue and fans out the last three.
        InitQueueCards();
        InitQueueShowingCards();

        // Clicking the stock may be the step that a stock hint pointed to.
        ProcessHintCards(clicked_card);
        ProcessResult();
        SoundManager.Instance.Play(SoundCode.CLICK);
    }

    /// <summary>
    /// Starts a drag only for a face-up card that is not moving, and only when no other drag is
    /// running; on the pile, only the top card qualifies.
    /// </summary>
    public void OnCardDragOver(CardController dragged_card)
    {
        if (State != MatchState.Playing)
        {
            return;
        }
        if (SelectedCard != null && SelectedCard != dragged_card)
        {
            return;
        }
        if (dragged_card.State == CardState.ShowInQueue &&
            dragged_card != ListQueueShowings.Last())
        {
            return;
        }
        if (!dragged_card.IsOpened)
        {
            return;
        }
        if (ListCurrentCards != null && ListCurrentCards.Count > 0)
        {
            return;
        }
        if (dragged_card.IsMoving)
        {
            return;
        }
        SelectedCard = dragged_card;
        dragged_card.IsDragging = true;
        LastMousePosition = Input.mousePosition;
        ListCurrentCards = new List<CardController>();
        // A column drag takes the grabbed card and every card lying on it. Depths from 100 up keep
        // them drawn above the table, in order.
        if (dragged_card.State == CardState.InColumn)
        {
            for (int i = dragged_card.RowIndex; i < ListColumns[dragged_card.ColumnIndex].Count; i++)
            {
                var card = ListColumns[dragged_card.ColumnIndex][i];
                ListCurrentCards.Add(card);
                card.SetDepth(100 + i);
            }
        }
        else
        {
            ListCurrentCards.Add(dragged_card);
            dragged_card.SetDepth(100);
        }
    }

    /// <summary>
    /// Ends a drag; a move of under 30 units from LastLocalPosition counts as a tap. A drop on the
    /// card's own foundation, or a tap with auto tap on, tries the foundation first. Otherwise a
    /// drop, or a tap with auto tap on, tries a column, and if no column fits the cards go back.
    /// </summary>
    public void OnCardDragOut(CardController dragged_card)
    {
        if (State != MatchState.Playing)
        {
            return;
        }
        if (SelectedCard == null)
        {
            return;
        }
        if (ListCurrentCards != null && dragged_card != ListCurrentCards[0])
        {
            return;
        }
        dragged_card.IsDragging = false;
        bool is_clicked = Vector3.Distance(dragged_card.transform.localPosition, dragged_card.LastLocalPosition) < 30;
        

        int suit = (int)dragged_card.Data.Suit;
        // Only the foundation of the dragged card's own suit is considered.
        List<CardController> group = ListGroups[suit];
        bool is_group = false;
        if (is_clicked && IsAutoTapMove)
        {
            is_group = true;
        }
        else
        {
            // The foundation slot for this suit, where SetHand put it for either hand. A drop counts
            // if it lands within 100 in x and 130 in y.
            Vector3 group_position = ListGroupContainers[suit].transform.localPosition;
            float card_x = dragged_card.transform.localPosition.x;
            float card_y = dragged_card.transform.localPosition.y;
            if (card_x < group_position.x + 100 &&
                card_x > group_position.x - 100 &&
                card_y < group_position.y + 130 &&
                card_y > group_position.y - 130
                )
            {
                is_group = true;
            }
        }

        // A foundation takes a single card only, so a multi-card column drag always goes on to the
        // column branch.
        bool is_accept = ListCurrentCards.Count == 1 && dragged_card.IsConsecutiveInGroup(group);
        // CHHECK GROUP
        
        if (is_group && is_accept)
        {
            if (dragged_card.State == CardState.InColumn)
            {
                //START DO MOVE
                SetLastAction(ListCurrentCards, dragged_card.ColumnIndex);

                List<CardController> old_column = ListColumns[dragged_card.ColumnIndex];
                // The dragged card is alone, so its RowIndex is the column's last row; once it is
                // removed, the card it uncovers is turned face up.
                old_column.RemoveAt(dragged_card.RowIndex);
                if (old_column.Count > 0 && old_column[old_column.Count - 1] != null)
                {
                    old_column[old_column.Count - 1].SetOpen(true);
                }
            }
            else if (dragged_card.State == CardState.ShowInQueue)
            {
                // Undoing a pile move needs no column, so data is 0.
                SetLastAction(ListCurrentCards, 0);
                ListQueueShowings.Remove(dragged_card);
                InitQueueShowingCards();
            }
            // AddCardToGroup also adds the foundation bonus the first time this card reaches a
            // foundation in this game.
            AddCardToGroup(dragged_card, group);
            dragged_card.PlaySound(SoundCode.ADD_GROUP);

        }
        else if (!is_clicked || IsAutoTapMove)
        {
            // not group ->> check column
            int column_index = GetValidColumn(dragged_card, is_clicked);
            if (column_index >= 0)
            {
                List<CardController> new_column = ListColumns[column_index];
                if (dragged_card.State == CardState.InColumn)
                {
                    // try move to another column
                    SetLastAction(ListCurrentCards, dragged_card.ColumnIndex);
                    List<CardController> old_column = ListColumns[dragged_card.ColumnIndex];
                    foreach (var card in ListCurrentCards)
                    {
                        old_column.Remove(card);
                        // Cards keep their order and stack from the new column's current count.
                        // Example: moving 2 cards onto a column of 4 gives them rows 4 and 5.
                        card.SetColumn(column_index, new_column.Count, false);
                        new_column.Add(card);
                        // The bonus is per card moved: moving three cards with a draw of 1 adds
                        // 15.
                        SetScore(NumDrawCard == 1? Score + 5: Score + 6);
                    }
                    if (old_column.Count > 0 && old_column[old_column.Count - 1] != null)
                    {
                        old_column[old_column.Count - 1].SetOpen(true);
                    }
                }
                else
                {
                    if (dragged_card.State == CardState.ShowInQueue)
                    {
                        SetLastAction(ListCurrentCards, 0);
                        ListQueueShowings.RemoveAt(ListQueueShowings.Count - 1);
                        InitQueueShowingCards();
                    }
                    else if (dragged_card.State == CardState.InGroup)
                    {
                        // has moved some cards from group
                        SetLastAction(ListCurrentCards, 0);
                        // Removal by Rank relies on a foundation card's list index matching its
                        // rank.
                        ListGroups[(int)dragged_card.Data.Suit].RemoveAt(dragged_card.Data.Rank);
                    }
                    dragged_card.SetColumn(column_index, new_column.Count, false);
                    new_column.Add(dragged_card);
                    SetScore(NumDrawCard == 1 ? Score + 5 : Score + 6);
                }
                dragged_card.PlaySound(SoundCode.SORT_CARD);
                
            }
            else
            {
                // invalid all cards in card list
                foreach (var card in ListCurrentCards)
                {
                    if (card.State == CardState.InColumn)
                    {
                        card.SetColumn(card.ColumnIndex, card.RowIndex, false);
                    }
                    else if (card.State == CardState.ShowInQueue)
                    {
                        card.SetDepth(100 + ListQueueShowings.Count);
                        card.SetPosition(card.LastLocalPosition, () =>
                        {
                            card.SetDepth(ListQueueShowings.Count);
                        });
                    }
                    else if (card.State == CardState.InGroup)
                    {
                        card.SetDepth(100 + group.Count);
                        card.SetPosition(card.LastLocalPosition, () =>
                        {
                            
                            card.SetDepth(group.Count);
                        });
                    }

                }
                dragged_card.PlaySound(SoundCode.WRONG_CARD);
            }
        }

        // Clearing the drag state here, whichever branch ran above, lets the next OnCardDragOver
        // start.
        SelectedCard = null;
        ListCurrentCards = null;

        /// process hint
        ProcessHintCards(dragged_card);
        // A win starts the effect directly; ProcessResult then stores Win in Result, which stops
        // any further result popups.
        ResultCode result = CheckResult();
        if(result == ResultCode.Win)
        {
            DoWinEffect();
        }
        ProcessResult();
    }

    /// <summary>
    /// Lays out the stock: every card stacks on slot 3 face down, with depth equal to its index and
    /// only the top one active. The refresh button shows only when the stock is empty and the pile
    /// is not.
    /// </summary>
    private void InitQueueCards()
    {
        foreach (CardController card in ListQueues)
        {
            card.gameObject.SetActive(ListQueues.IndexOf(card) == 0);
            card.State = CardState.InQueue;
            int child_index = ListQueues.IndexOf(card);
            card.SetDepth(child_index);
            card.SetPosition(ListQueueContainers[3].transform.localPosition);
            card.SetOpen(false);
            card.GetComponent<BoxCollider>().enabled = true;
        }
        if (ListQueues.Count == 0 && ListQueueShowings.Count > 0)
        {
            btnRefreshQueue.Show();
        }
        else
        {
            btnRefreshQueue.Hide();
        }
    }

    /// <summary>
    /// Fans out the pile. With fewer than three cards, card i sits in slot i; otherwise the last
    /// three take slots 0, 1 and 2, and older cards are hidden under slot 0. Example: with five
    /// cards, indexes 2, 3 and 4 go to slots 0, 1 and 2. Depth is index + 1.
    /// </summary>
    private void InitQueueShowingCards()
    {
        foreach (CardController card in ListQueueShowings)
        {
            int index = ListQueueShowings.IndexOf(card);
            card.gameObject.SetActive(index >= ListQueueShowings.Count - 3);
            card.State = CardState.ShowInQueue;
            card.SetDepth(index + 1);
            card.SetOpen(true);
            if (ListQueueShowings.Count < 3)
            {
                card.SetPosition(ListQueueContainers[index].transform.localPosition);
                
            }
            else if (index >= ListQueueShowings.Count - 3)
            {
                card.SetPosition(ListQueueContainers[index - ListQueueShowings.Count + 3].transform.localPosition);
                
            }
            else
            {
                card.SetPosition(ListQueueContainers[0].transform.localPosition);
            }

        }
        if (ListQueues.Count == 0 && ListQueueShowings.Count > 0)
        {
            btnRefreshQueue.Show();
        }
        else
        {
            btnRefreshQueue.Hide();
        }
    }

    /// <summary>
    /// Snaps every foundation card onto its suit's slot and updates LastLocalPosition, so a
    /// cancelled drag from a foundation returns to the slot after SetHand has moved it.
    /// </summary>
    private void InitGroupCards()
    {
        for (int i = 0; i < ListGroups.Count; i++)
        {
            List<CardController> group = ListGroups[i];
            for (int j = 0; j < group.Count; j++)
            {
                var card = ListCards.FirstOrDefault(c => c.State == CardState.InGroup &&
                (int)c.Data.Suit == i && c.Data.Rank == j);
                if (card != null)
                {
                    card.transform.localPosition = ListGroupContainers[i].transform.localPosition;
                    card.LastLocalPosition = card.transform.localPosition;
                }

            }
        }
    }

    /// <summary>
    /// Linear search; returns null when no card has the value.
    /// </summary>
    public CardController GetCardByValue(int value)
    {
        return ListCards.FirstOrDefault(c => c.Data.Value == value);
    }

    /// <summary>
    /// Marks the card as a foundation card and scores the bonus only on its first arrival in this
    /// game. The card flies above the table at depth 160 and up, then settles at the group count
    /// read when the callback runs.
    /// </summary>
    private void AddCardToGroup(CardController card, List<CardController> group)
    {
        card.State = CardState.InGroup;
        if (!card.IsInGroup)
        {
            SetScore(NumDrawCard == 1 ? Score + 10 : Score + 12);
        }
        card.IsInGroup = true;
        card.SetDepth(160 + group.Count);
        card.SetPosition(
            ListGroupContainers[(int)card.Data.Suit].transform.localPosition,
            () =>
            {
                card.OnAddCard();
                card.SetDepth(group.Count);
            }
            );
        group.Add(card);
    }

    /// <summary>
    /// Column centres lie at x = -307.5 + 102.5 * j, so column 0 is at -307.5 and column 6 at
    /// 307.5. A tap returns the first column, in index order, that accepts the card. A drop keeps
    /// the columns within one column width in x and, unless the column is empty, between 132 above
    /// its top card's y and 132 below its last card's y, then takes the nearest in x; -1 means
    /// none.
    /// </summary>
    private int GetValidColumn(CardController drag_card, bool is_click)
    {
        List<ValidColumnData> valid_list_columns = new List<ValidColumnData>();
        for (int j = 0; j < ListColumns.Count; j++)
        {
            List<CardController> column = ListColumns[j];
            float card_x = drag_card.transform.localPosition.x;
            float card_y = drag_card.transform.localPosition.y;
            float column_x = -307.5f + 102.5f * j;
            float distance_x = Mathf.Abs(card_x - column_x);

            if (drag_card.IsConsecutiveInColumn(column))
            {
                if (is_click)
                {
                    return j;
                }
                if (distance_x < 102.5f)
                {
                    if (column.Count == 0 || (card_y < column[0].transform.localPosition.y + 132
                        && card_y > column.Last().transform.localPosition.y - 132))
                    {
                        ValidColumnData data = new ValidColumnData();
                        data.ColumnIndex = j;
                        data.Distance = distance_x;
                        valid_list_columns.Add(data);
                    }
                }
            }

        }
        if (valid_list_columns.Count == 0)
        {
            return -1;
        }
        valid_list_columns = valid_list_columns.OrderBy(vc => vc.Distance).ToList();
        return valid_list_columns[0].ColumnIndex;
    }

    /// <summary>
    /// Stores the moved card values in order, the first card's state before the move, and data,
    /// which is the source column for column moves. It also notes whether the card under the first
    /// one was already face up, so undo knows whether to close it again. Every recorded action
    /// counts one move.
    /// </summary>
    private void SetLastAction(List<CardController> list_cards, int data)
    {

        LastAction = new CardActionData();
        foreach(var c in list_cards)
        {
            LastAction.ListCardValues.Add(c.Data.Value);
        }
        LastAction.State = list_cards[0].State;
        LastAction.Data = data;
        // Example: moving a run from row 3 whose row 2 card is face up records true.
        LastAction.IsBelowOpened = LastAction.State == CardState.InColumn && list_cards[0].RowIndex > 0 &&
            ListColumns[data][list_cards[0].RowIndex - 1].IsOpened;
        SetMove(Move + 1);
    }

    public void OnSettingClick()
    {
        SettingPopup.Show();
    }

    public void OnRankingClick()
    {
        GoogleServiceManager.Instance.ShowLeaderBoard();
    }

    /// <summary>
    /// Retry replays the same deal from the First* fields; New game shuffles a fresh one.
    /// </summary>
    public void OnNewGameClick()
    {
        ConfirmPopup.Show("This game will be recorded\nas defeat in your stats.",
            new ConfirmAction("Close", null),
            new ConfirmAction("Retry this game", () =>
            {
                DoStartGame(true);
            }),
            new ConfirmAction("New game", () =>
            {
                DoStartGame(false);
            })
            );
    }

    /// <summary>
    /// Builds a fresh hint list and highlights its first step; when there is no move, it offers the
    /// same choices as the Can't move result.
    /// </summary>
    public void OnHintClick()
    {
        ListHintCards = GetHintCards();
        if (ListHintCards == null)
        {
            ConfirmPopup.Show("Can't move!",
            new ConfirmAction("Close", null),
            new ConfirmAction("End Game", () =>
            {
                DoStartGame(false);
            }),
            new ConfirmAction("Undo Last Move", () =>
            {
                OnUndoClick();
            })
            );
            return;
        }
        ProcessHintCards(null);
    }

    /// <summary>
    /// Reverses only the last recorded action, using the cards' current State to find where they
    /// went. LastAction is cleared afterwards, so a second undo does nothing. Score and the move
    /// count keep their values.
    /// </summary>
    public void OnUndoClick()
    {
        if (LastAction == null)
        {
            return;
        }
        // The first card's current State tells which list the move put the cards in.
        CardController tmp_card = GetCardByValue(LastAction.ListCardValues[0]);
        // 1. Undo Column
        if (LastAction.State == CardState.InColumn)
        {
            // remove from old data
            if (tmp_card.State == CardState.InColumn)
            {
                List<CardController> old_column = ListColumns[tmp_card.ColumnIndex];
                foreach (var card_value in LastAction.ListCardValues)
                {
                    CardController card = GetCardByValue(card_value);
                    old_column.Remove(card);
                }
            }
            else if (tmp_card.State == CardState.InGroup)
            {
                // A card moved to a foundation is its last element, so removing the last entry
                // takes it back.
                List<CardController> old_group = ListGroups[(int)tmp_card.Data.Suit];
                old_group.RemoveAt(old_group.Count - 1);
            }
            else if (tmp_card.State == CardState.ShowInQueue)
            {
                ListQueueShowings.RemoveAt(ListQueueShowings.Count - 1);
            }
                // add new 
            List<CardController> column = ListColumns[LastAction.Data];
            // The card about to be covered is turned face down again if the move turned it face up.
            if (column.Count > 0 && !LastAction.IsBelowOpened)
            {
                if (column.Count == 1)
                {
                    column.Last().SetOpen(false);
                }
                else if(!column[column.Count - 2].IsOpened)
                {
                    column.Last().SetOpen(false);
                }
            }
            
            
            // UPDATE
            foreach (var card_value in LastAction.ListCardValues)
            {
                int idx = LastAction.ListCardValues.IndexOf(card_value);
                CardController card = GetCardByValue(card_value);
                card.SetDepth(100 + idx);
                // The cards return to the source column in their recorded order, stacked above its
                // current cards.
                card.SetColumn(LastAction.Data, column.Count, false);
                column.Add(card);
            }
        }
        // 2. Undo Group
        else if (LastAction.State == CardState.InGroup)
        {
            // remove from column
            List<CardController> old_column = ListColumns[tmp_card.ColumnIndex];
            foreach (var card_value in LastAction.ListCardValues)
            {
                CardController card = GetCardByValue(card_value);
                old_column.Remove(card);
            }
            // add to old group
            List<CardController> old_group = ListGroups[(int)tmp_card.Data.Suit];
            AddCardToGroup(tmp_card, old_group);
        }
        // 3. Undo Show Queue
        else if (LastAction.State == CardState.ShowInQueue)
        {
            // tmp card  - in Column
            if (tmp_card.State == CardState.InColumn)
            {
                List<CardController> old_column = ListColumns[tmp_card.ColumnIndex];
                foreach (var card_value in LastAction.ListCardValues)
                {
                    CardController card = GetCardByValue(card_value);
                    old_column.Remove(card);
                    ListQueueShowings.Add(card);
                }
            }
            // in Group
            else if (tmp_card.State == CardState.InGroup)
            {
                List<CardController> old_group = ListGroups[(int)tmp_card.Data.Suit];
                old_group.RemoveAt(old_group.Count - 1);
                ListQueueShowings.Add(tmp_card);
            }

            // in Queue
            else if (tmp_card.State == CardState.InQueue)
            {
                foreach (var card_value in LastAction.ListCardValues)
                {
                    CardController card = GetCardByValue(card_value);
                    ListQueues.Remove(card);
                    ListQueueShowings.Add(card);
                }
            }
            // end
            InitQueueCards();
            InitQueueShowingCards();
        }
        // 4. Undo draw from queue
        else if (LastAction.State == CardState.InQueue)
        {
            // The cards the draw took go back on top of the stock in the order they were drawn.
            List<CardController> list_card = new List<CardController>();
            foreach (var card_value in LastAction.ListCardValues)
            {
                list_card.Add(GetCardByValue(card_value));
            }
            foreach(var card in list_card)
            {
                ListQueueShowings.Remove(card);
            }
            // copy queue --> list
            foreach (var card in ListQueues)
            {
                list_card.Add(card);
            }
            ListQueues = list_card;
            InitQueueCards();
            InitQueueShowingCards();
        }
        LastAction = null;
    }

    // get open card 
    public int GetNumCardOpenedInColumn(int column_index, int row_index)
    {
        List<CardController> column = ListColumns[column_index];
        int result = 0;
        for(int i = 0;i < row_index; i++)
        {
            if (column[i].IsOpened)
            {
                result++;
            }
        }
        return result;

    }

    /// <summary>
    /// Recycles the pile into the stock in the same order, so the oldest drawn card comes up first
    /// again. It records a ShowInQueue action before relaying the cards, and undo reverses that
    /// through its InQueue sub-case.
    /// </summary>
    public void OnRefreshQueueClick()
    {
        List<CardController> list_card = new List<CardController>();
        foreach (var card in ListQueueShowings)
        {
            list_card.Add(card);
            ListQueues.Add(card);
        }
        ListQueueShowings.Clear();
        SetLastAction(list_card, 0);
        InitQueueCards();
        InitQueueShowingCards();
        btnRefreshQueue.Hide();
        ProcessHintCards(null);
    }

    /// <summary>
    /// Right hand puts the foundations at x -307.5, -205, -102.5 and 0, the pile fan at 120, 160
    /// and 200, and the stock at 307.5. Left hand puts the foundations at 0 to 307.5, the fan at
    /// -200, -160 and -120, and the stock at -307.5. The fan loop skips the last entry of
    /// ListQueueContainers, which is slot 3 when there are four.
    /// </summary>
    public void SetHand(bool is_right_hand)
    {
        IsRightHand = is_right_hand;
        // group container
        for (int i = 0; i < ListGroupContainers.Count; i++)
        {
            if (is_right_hand)
            {
                ListGroupContainers[i].transform.localPosition = new Vector3(-307.5f, 480, 0) + i * new Vector3(102.5f, 0, 0);
            }
            else
            {
                ListGroupContainers[i].transform.localPosition = new Vector3(0, 480, 0) + i * new Vector3(102.5f, 0, 0);
            }
        }
        for (int i = 0; i < ListQueueContainers.Count - 1; i++)
        {
            if (is_right_hand)
            {
                ListQueueContainers[i].transform.localPosition = new Vector3(120, 480, 0) + i * new Vector3(40, 0, 0);
            }
            else
            {
                ListQueueContainers[i].transform.localPosition = new Vector3(-200, 480, 0) + i * new Vector3(40, 0, 0);
            }
        }

        if (is_right_hand)
        {
            btnRefreshQueue.transform.localPosition = new Vector3(307.5f, -160, 0);
            ListQueueContainers[3].transform.localPosition = new Vector3(307.5f, 480, 0);
        }
        else
        {
            btnRefreshQueue.transform.localPosition = new Vector3(-307.5f, -160, 0);
            ListQueueContainers[3].transform.localPosition = new Vector3(-307.5f, 480, 0);
        }
        // Cards already on the table are moved to the new slots.
        InitQueueCards();
        InitQueueShowingCards();
        InitGroupCards();
    }

    /// <summary>
    /// Win when every card is in a foundation and face up. AllOpened when all are face up but some
    /// are not in a foundation; stock cards are face down, so this needs an empty stock. Otherwise
    /// the first face-down card ends the loop, and the hint search decides between Continue and
    /// CantMove.
    /// </summary>
    private ResultCode CheckResult()
    {
        ResultCode result = ResultCode.Win;
        foreach(var card in ListCards)
        {
            if(card.State != CardState.InGroup)
            {
                result = ResultCode.AllOpened;
            }
            if(!card.IsOpened)
            {
                result = ResultCode.Continue;
                break;
            }
        }
        if(result == ResultCode.Win || result == ResultCode.AllOpened)
        {
            return result;
        }
        return GetHintCards() != null? ResultCode.Continue : ResultCode.CantMove;
    }

    /// <summary>
    /// Returns the first move found, as an ordered list of cards to highlight, or null. It checks
    /// the columns one by one, then the pile top, then every pile and stock card reachable by
    /// drawing, then moving a foundation top onto a column so another column card can go on it.
    /// </summary>
    private List<CardController> GetHintCards()
    {
        List<CardController> result = new List<CardController>();
        // columns
        foreach (var column in ListColumns)
        {
            if (column.Count == 0)
            {
                continue;
            }
            // get first opened index
            int last_opened_index = 0;
            foreach(var card in column)
            {
                if(card.IsOpened)
                {
                    last_opened_index = column.IndexOf(card);
                    break;
                }
            }

            // move 1 card
            CardController last_opened_card = column[last_opened_index];
            if (CheckCanAddCardToAnyGroup(column.Last()))
            {
                result.Add(column.Last());
                return result;
            }
            else if (CheckCanAddCardToAnyGroup(last_opened_card))
            {
                // move colums
                if(last_opened_card == column.Last())
                {
                    result.Add(last_opened_card);
                    return result;
                }
                else if(CheckCanMoveCardToAnyColumn(column[last_opened_index + 1]))
                {
                    result.Add(column[last_opened_index + 1]);
                    result.Add(last_opened_card);
                    return result;
                }
            }
            // last
            else if (CheckCanMoveCardToAnyColumn(last_opened_card))
            {
                result.Add(last_opened_card);
                return result;
            }
        }
        // 5 Queue all
        if (ListQueueShowings.Count > 0 && (
            (CheckCanAddCardToAnyGroup(ListQueueShowings.Last())) ||
                (CheckCanMoveCardToAnyColumn(ListQueueShowings.Last()))
            ))
        {
            result.Add(ListQueueShowings.Last());
            return result;
        }
            
        // Pile cards come first, then the stock, in the order later draws would show them.
        List<CardController> list_queue = new List<CardController>();
        foreach(var card in ListQueueShowings)
        {
            list_queue.Add(card);
        }
        foreach(var card in ListQueues)
        {
            list_queue.Add(card);
        }

        for(int i = 0;i < list_queue.Count;i++)
        {
            // With a draw of 3, only every third card, or the very last one, can reach the pile
            // top. Example: with seven cards, indexes 2, 5 and 6 are checked.
            if (NumDrawCard == 3 && i < list_queue.Count - 1 && i % 3 != 2)
            {
                continue;
            }
            CardController last_opened_card = list_queue[i];
            if (
                    (CheckCanAddCardToAnyGroup(last_opened_card)) ||
                    (CheckCanMoveCardToAnyColumn(last_opened_card))
            )
            {
                result.Add(last_opened_card);
                return result;
            }
        }

        for (int i = 0; i < ListGroups.Count; i++)
        {
            if (ListGroups[i].Count == 0)
            {
                continue;
            }
            CardController last_of_group = ListGroups[i].Last();
            CardController card_to_hold_group_top = null;
            CardController card_to_put_on_group_top = null;
            foreach (var column in ListColumns)
            {
                if (column.Count == 0)
                {
                    continue;
                }
                CardController last_card = column.Last();
                // Only colour and rank are compared here; it looks for one column card that the
                // foundation's top card can be placed on and one that can be placed on that top card.
                if (last_card.Data.Color != last_of_group.Data.Color)
                {
                    // add group
                    if (last_card.Data.Rank == last_of_group.Data.Rank + 1)
                    {
                        card_to_hold_group_top = last_card;
                        if (card_to_put_on_group_top != null)
                        {
                            break;
                        }
                    }
                    // remove group
                    else if (last_card.Data.Rank == last_of_group.Data.Rank - 1)
                    {
                        // Counts only if moving it uncovers a face-down card or empties the
                        // column.
                        if (column.Count == 1 || (column.Count > 1 && !column[column.Count - 2].IsOpened))
                        {
                            card_to_put_on_group_top = last_card;
                            if (card_to_hold_group_top != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            if (card_to_hold_group_top != null && card_to_put_on_group_top != null)
            {
                result.Add(last_of_group);
                result.Add(card_to_put_on_group_top);
                return result;
            }
        }

        return null;
    }

    /// <summary>
    /// True when a card not already in a foundation is the next card for any foundation.
    /// </summary>
    private bool CheckCanAddCardToAnyGroup(CardController card)
    {
        if(card.State == CardState.InGroup)
        {
            return false;
        }
        foreach(var group in ListGroups)
        {
            if(card.IsConsecutiveInGroup(group))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A rank 12 card already in a column is never suggested; the card's own column is skipped.
    /// </summary>
    private bool CheckCanMoveCardToAnyColumn(CardController card)
    {
        if(card.Data.Rank == 12 && card.State == CardState.InColumn)
        {
            return false;
        }
        foreach (var column in ListColumns)
        {
            if(card.State == CardState.InColumn && 
                card.ColumnIndex == ListColumns.IndexOf(column))
            {
                continue;
            }
            if (card.IsConsecutiveInColumn(column))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Compares the new CheckResult with Result only while Result is Continue, so the auto-complete
    /// offer or the Can't move popup appears once per game, after a 0.8 s delay.
    /// </summary>
    private void ProcessResult()
    {
        if(Result != ResultCode.Continue)
        {
            return;
        }
        ResultCode result = CheckResult();
        if (result == ResultCode.AllOpened && Result == ResultCode.Continue)
        {
            // Auto complete
            AppUtils.DoAction(() =>
            {
                ConfirmPopup.Show("Auto complete this game\nor close for manual complete.",
                    new ConfirmAction("Close", null),
                    new ConfirmAction("Auto complete to win", () =>
                    {
                        DoAutoComplete();
                    })
                    );
            }, 0.8f);
        }
        else if (result == ResultCode.CantMove)
        {
            AppUtils.DoAction(() =>
            {
                ConfirmPopup.Show("Can't move!",
                new ConfirmAction("Close", null),
                new ConfirmAction("End Game", () =>
                {
                    DoStartGame(false);
                }),
                new ConfirmAction("Undo Last Move", () =>
                {
                    OnUndoClick();
                })
                );
            }, 0.8f);
            
            
        }
        Result = result;
    }

    /// <summary>
    /// Blocks input with the mask, sorts the pile by descending Value, and starts moving cards to
    /// the foundations.
    /// </summary>
    private void DoAutoComplete()
    {
        Mask.SetActive(true);
        // sort Queue
        if (ListQueueShowings.Count > 0)
        {
            ListQueueShowings = ListQueueShowings.OrderByDescending(c => c.Data.Value).ToList();
            InitQueueShowingCards();
        }
        StartCoroutine(CoAutoComplete());
    }

    private IEnumerator CoAutoComplete()
    {
        
        // Each pass looks for the next rank of each suit that is on top of a column or anywhere in
        // the face-up pile, and moves it through the same code path as a drop on its foundation.
        while (CheckResult() != ResultCode.Win)
        {
            for (int i = 0; i < ListGroups.Count; i ++)
            {
                List<CardController> group = ListGroups[i];
                // The next card a foundation needs has a rank equal to that foundation's count.
                CardController card = ListCards.FirstOrDefault(c => (int)c.Data.Suit == i && c.Data.Rank == group.Count);
                if (card != null && CheckCanMoveComplete(card))
                {
                    yield return new WaitForSeconds(0.15f);
                    SelectedCard = card;
                    // SelectedCard and ListCurrentCards are set, and the card is put on its
                    // foundation, so OnCardDragOut passes its checks as if it had been dragged there.
                    ListCurrentCards = new List<CardController>() { card };
                    card.transform.localPosition = ListGroupContainers[i].transform.localPosition;
                    OnCardDragOut(card);
                }
            }
        }    
    }

    /// <summary>
    /// True for pile cards and for the top card of any column.
    /// </summary>
    private bool CheckCanMoveComplete(CardController card)
    {
        // Every face-up pile card counts as movable; OnCardDragOut takes the moved card itself off
        // the pile.
        if(card.State == CardState.ShowInQueue)
        {
            return true;
        }
        foreach(var column in ListColumns)
        {
            if (column.Count > 0 && column.Last() == card)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Finished stops Update and all card input.
    /// </summary>
    private void DoWinEffect()
    {
        State = MatchState.Finished;
        VictoryPopup.Show();
        CycleEffect.gameObject.SetActive(true);
        StartCoroutine(CoWinEffect());
    }

    /// <summary>
    /// After 2 s, picks one of two effects and plays it card by card, foundation by foundation.
    /// After 9 more seconds it stops and hides every card, stores the best score, the best time and
    /// the leaderboard score, and then shows the result popup.
    /// </summary>
    private IEnumerator CoWinEffect()
    {
        yield return new WaitForSeconds(2);
        int effect_index = UnityEngine.Random.Range(0, 10000) % 2;
        foreach (var group in ListGroups)
        {
            for (int i = 0; i < group.Count; i++)
            {
                CardController card = group[i];
                card.SetOpen(true);
                card.SetDepth(10 + card.Data.Value);
                card.DoWinEffect(effect_index);
                yield return new WaitForSeconds(effect_index == 0 ? 0.1f : 0.05f);
            }
        }
        yield return new WaitForSeconds(9);
        foreach (var card in ListCards)
        {
            card.StopAllCoroutines();
            card.GetComponent<TweenPosition>().enabled = false;
            card.GetComponent<TweenScale>().enabled = false;
            card.GetComponent<TweenRotation>().enabled = false;
            card.gameObject.SetActive(false);
        }


        if(Score > GameManager.Instance.BestScore)
        {
            GameManager.Instance.BestScore = Score;
            AppUtils.DoAction(() =>
            {
                GoogleServiceManager.Instance.SetScore(Score);
            }, 2);
        }
        int time = (int)ElapsedTime;
        // A BestTime of 0 counts as no time yet, so the first win always sets it.
        if(time < GameManager.Instance.BestTime || GameManager.Instance.BestTime == 0)
        {
            GameManager.Instance.BestTime = time;
        }
        GameManager.Instance.SavePlayerPrefs();
        AdmobManager.Instance.ShowInterstitial();

        ResultPopup.Show();
    }

    private void SetMove(int move)
    {
        Move = move;
        lblMove.text = string.Format("Move: {0}", Move);
    }

    /// <summary>
    /// The default value marks a time penalty: with no argument, 2 points come off. The score never
    /// goes below zero, and any score but the penalty resets the auto-hint timer.
    /// </summary>
    private void SetScore(int score = -1000000)
    {
        if(score == -1000000)
        {
            Score -= 2;
        }
        else
        {
            Score = score;
            TimeLastScore = ElapsedTime;
        }
        // Example: Score 1 with a penalty goes to -1 and is clamped to 0.
        Score = Score > 0 ? Score : 0;
        lblScore.text = string.Format("Score: {0}", Score);
    }

    /// <summary>
    /// Walks the hint list one step per call. If the player touches a card that was not hinted, the
    /// hint ends and every highlight is cleared; otherwise the next step is highlighted.
    /// </summary>
    private void ProcessHintCards(CardController selected_card)
    {
        if (selected_card != null)
        {
            selected_card.SetHint(false);
        }
        
        // process 
        if (ListHintCards == null || ListHintCards.Count == 0)
        {
            return;
        }
        if (selected_card != null && !selected_card.IsHinting)
        {
            foreach (var hint_card in ListHintCards)
            {
                hint_card.SetHint(false);
            }
            ListHintCards = null;
            btnRefreshQueue.OnFinishHint();
            return;
        }
        if(selected_card != null)
        {
            selected_card.SetHint(false);
        }
        
        CardController hint_card_process = ListHintCards[0];
        switch(hint_card_process.State)
        {
            case CardState.InGroup:
                hint_card_process.SetHint(true);
                ListHintCards.Remove(hint_card_process);
                break;
            // A stock or pile step first asks the player to draw, by highlighting the stock top,
            // or to recycle, through the refresh button. The step stays in the list until its card
            // is the pile top.
            case CardState.ShowInQueue:
            case CardState.InQueue:
                if (ListQueueShowings.Count > 0 && ListQueueShowings.Last() == hint_card_process)
                {
                    hint_card_process.SetHint(true);
                    ListHintCards.Remove(hint_card_process);
                }
                else if (ListQueues.Count > 0)
                {
                    ListQueues[0].SetHint(true);
                }
                else
                {
                    btnRefreshQueue.OnHint();
                }
                break;
            case CardState.InColumn:
                hint_card_process.SetHint(true);
                ListHintCards.Remove(hint_card_process);
                break;
        }

    }
        
    private bool IsTweeningBottom { get; set; }

    private bool IsLoadedAd { get; set; }

    /// <summary>
    /// Bottom anchor offsets are 0 when shown and -270 when hidden, both 200 higher when an ad is
    /// loaded.
    /// </summary>
    public void SetBottomByAd(bool loaded)
    {
        IsLoadedAd = loaded;
        if(IsShowingBottomMenu)
        {
            BOTTOM.bottomAnchor.absolute = IsLoadedAd ? 200 : 0;
        }
        else
        {
            BOTTOM.bottomAnchor.absolute = IsLoadedAd ? -70 : - 270;
        }
    }

    public void SetBottom()
    {

        // A second request during the slide is dropped.
        if(IsTweeningBottom)
        {
            return;
        }
        IsTweeningBottom = true;
        StartCoroutine(CoSetBottom());
    }

    /// <summary>
    /// Flips the flag first, then shifts the anchor in 27 steps of 10, the 270 between shown and
    /// hidden, and snaps to the exact final value. The icon turns 180 degrees each time.
    /// </summary>
    private IEnumerator CoSetBottom()
    {
        int step = IsShowingBottomMenu ? -10 : 10;
        IsShowingBottomMenu = !IsShowingBottomMenu;
        for(int i = 0;i < 27;i++)
        {
            BOTTOM.bottomAnchor.absolute += step ;
            yield return new WaitForSeconds(0.002f);
        }

        if (IsShowingBottomMenu)
        {
            BOTTOM.bottomAnchor.absolute = IsLoadedAd ? 200 : 0;
        }
        else
        {
            BOTTOM.bottomAnchor.absolute = IsLoadedAd ? -70 : -270;
        }
        btnShowHideMenu.Background.transform.localEulerAngles += new Vector3(0, 0, 180);
        IsTweeningBottom = false;
    }

    public void SetBackground()
    {
        // BackgroundIndex must lie within ListBackgroudColors.
        Background.color = ConfigManager.Instance.ListBackgroudColors[BackgroundIndex];
    }

    // The score label shows while IsShowScore holds, the move and timer labels while IsShowMoveTime
    // holds.
    public void SetShowLabels()
    {
        lblScore.gameObject.SetActive(IsShowScore);
        lblMove.gameObject.SetActive(IsShowMoveTime);
        lblTimer.gameObject.SetActive(IsShowMoveTime);
    }

    /// <summary>
    /// Calls SetOpen with each card's current face, so the display is refreshed without turning any
    /// card.
    /// </summary>
    public void SetBackCard()
    {
        foreach(var card in ListCards)
        {
            card.SetOpen(card.IsOpened);
        }
    }
}
