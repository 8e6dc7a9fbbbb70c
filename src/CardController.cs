/*
 * Drives one playing card on screen. It builds the card's data from an integer value, shows the
 * face or back sprite, lays the card out in a column, and animates moves, dealing, group insertion
 * and the win effect through tween components. Clicks, hover and drag go to InGameScreen.Instance,
 * which also supplies column counts, the list of dragged cards and the effect targets. Every
 * placement goes through SetPosition, which tweens active cards through CoMove, snaps inactive
 * ones, and records LastPosition for Update to drag from. Several steps read sibling components
 * (TweenPosition, TweenScale, UIPanel, AudioSource) that must sit on the same object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CardController : MonoBehaviour
{
    public UISprite MainSprite;
    public UISprite Icon;
    public UISprite Selected;
    public GameObject IconContainer;

    public CardData Data { get; set; }
    public bool IsDragging { get; set; }
    public bool IsOpened { get; set; }

    public int ColumnIndex { get; set; }
    public int RowIndex { get; set; }
    /// <summary>
    /// World position recorded after each completed move. While dragging, Update adds the mouse
    /// delta to it, so it must be refreshed whenever the card settles.
    /// </summary>
    Vector3 LastPosition { get; set; }
    /// <summary>
    /// Target of the latest SetPosition call. It is set before any tween starts, so it already
    /// holds the destination while the card is still moving.
    /// </summary>
    public Vector3 LastLocalPosition { get; set; }


    public CardState State { get; set; }
    public CardState FirstState { get; set; }
    public int FirstColumnIndex { get; set; }
    public int FirstRowIndex { get; set; }
    public int FirstQueueIndex { get; set; }

    public bool IsInGroup { get; set; }

    public bool IsHinting { get; set; }
    /// <summary>
    /// True from the start of a tweened move until CoMove has finished and run its callback; a
    /// snapped move leaves it false.
    /// </summary>
    public bool IsMoving { get; set; }

    public void Init(int value)
    {
        // ẩn thẻ khi khởi tạo
      gameObject.SetActive(false);
      Data = new CardData(value);
      // The icon sprite name is "icon_" followed by the lower-case suit enum name.
      Icon.spriteName = string.Format("icon_{0}", Data.Suit.ToString().ToLower());
      Selected.gameObject.SetActive(false);
  }

    // mở/úp thẻ
    public void SetOpen(bool opened)
    {
        IsOpened = opened;
        // The back sprite comes from the screen-wide BackCardIndex, so a new back style shows on
        // the next SetOpen call.
        MainSprite.spriteName = opened ? Data.Name : string.Format("back_card_{0}", InGameScreen.Instance.BackCardIndex);
    }

    // Click thẻ
    void OnClick()
    {
        // thẻ chưa mở
        if (!IsOpened && State == CardState.InColumn)
        {
            return;
        }

        // Face-down cards in a column swallow the click, but face-down cards in any other state
        // still reach OnCardClick; the highlight is cleared after the screen handles it.
        InGameScreen.Instance.OnCardClick(this);
        Selected.gameObject.SetActive(false);
    }

    // Rê chuột vào thẻ (ngoài kéo thả)
    public void OnSelected()
    {
        InGameScreen.Instance.OnCardDragOver(this);
    }

    // Rê chuột ra khỏi thẻ (ngoài kéo thả)
    public void OnDeselected()
    {
        // thẻ chưa mở
        if (!IsOpened)
        {
            return;
        }

        // không kéo thả
        if (!IsDragging)
        {
            return;
        }

        // Only an opened card that is being dragged reports leaving; the two returns above filter
        // out every other case.
        InGameScreen.Instance.OnCardDragOut(this);
    }

    // thẻ trong cột
    public void SetColumn(int column, int row, bool is_distribute = false)
    {
        State = CardState.InColumn;
        // With is_distribute the card stays hidden, so SetPosition below snaps it instead of
        // tweening. DoDistribute later shows it and plays the deal.
        gameObject.SetActive(!is_distribute);

        ColumnIndex = column;
        RowIndex = row;

        // truy vấn hỗ trợ xác định vị trí thẻ trong cột
        int num_card_opened = InGameScreen.Instance.GetNumCardOpenedInColumn(column, row);
        // Cards up to and including this row that are not counted as opened.
        int num_card_closed = row + 1 - num_card_opened;

        // xác định vị trí thẻ trong cột
        Vector3 card_position = new Vector3(-307.5f, 330, 0) + new Vector3(102.5f, 0, 0) * column + new Vector3(0, -40, 0) * num_card_opened + new Vector3(0, -15, 0) * num_card_closed;

        // Opened cards step 40 units down and closed ones 15, from column bases 102.5 apart. For
        // example, column 2, row 3 with 2 opened gives 2 closed and (-102.5, 220, 0). The depth is
        // set to the row only after arrival.
        SetPosition(card_position, () =>
        {
            // render thẻ
            SetDepth(row);
        });
    }

    // chuyển thẻ đến vị trí local
    public void SetPosition(Vector3 local_position, System.Action action = null)
    {
        LastLocalPosition = local_position;

        // tween chỉ khi active
        if (gameObject.activeSelf)
        {
            IsMoving = true;

            // Coroutines can only start on an active GameObject, hence the activeSelf check; the
            // callback runs inside CoMove once the move ends.
            StartCoroutine(CoMove(local_position, action));

            return;
        }

        IsMoving = false;
        // Inactive cards jump straight to the target and run the callback synchronously.
        transform.localPosition = local_position;

        LastPosition = transform.position;

        // thực hiện action
        if (action != null)
        {
            action();
        }
    }

    // coroutine di chuyển thẻ
    IEnumerator CoMove(Vector3 local_position, System.Action action)
    {
        // When x is unchanged this is false, so the overshoot goes left.
        bool is_left_to_right = transform.localPosition.x < local_position.x;
        // The card first overshoots 10 units past the target along x and then settles back, giving
        // a bounce.
        Vector3 to = is_left_to_right ? local_position + new Vector3(10f, 0, 0) : local_position + new Vector3(-10f, 0, 0);

        Vector3 from = transform.localPosition;

        TweenPosition tween_position = GetComponent<TweenPosition>();
        tween_position.ResetToBeginning();
        tween_position.worldSpace = false;
        tween_position.from = from;
        tween_position.to = to;

        float duration = 0.125f;
        tween_position.duration = duration;
        tween_position.PlayForward();

        // Waits for the fixed duration rather than for the tween to finish; the whole move takes
        // 0.125 + 0.1 seconds.
        yield return new WaitForSeconds(duration);

        tween_position.ResetToBeginning();
        tween_position.from = to;
        tween_position.to = local_position;

        duration = 0.1f;
        tween_position.duration = duration;
        tween_position.PlayForward();

        yield return new WaitForSeconds(duration);

        tween_position.enabled = false;

        // cập nhật lại local position
        this.transform.localPosition = local_position;

        LastPosition = this.transform.position;

        // thực hiện action
        if (action != null)
        {
            action();
        }

        // Cleared only after the callback, so code in the callback still sees IsMoving as true.
        IsMoving = false;
    }

    void Update()
    {
        if (!IsDragging)
        {
            return;
        }

        // The drag offset is the world distance between the mouse position InGameScreen recorded
        // and the current mouse, both converted through ScreenCamera.
        Vector3 ldown = GameManager.Instance.ScreenCamera.ScreenToWorldPoint(InGameScreen.Instance.LastMousePosition);
        Vector3 lup = GameManager.Instance.ScreenCamera.ScreenToWorldPoint(Input.mousePosition);

        transform.position = LastPosition + (lup - ldown);

        // Every other card in ListCurrentCards follows, stacked 40 units down per row of
        // difference. A card at row 5, dragged with this card at row 3, sits 80 units lower.
        foreach (CardController card in InGameScreen.Instance.ListCurrentCards)
        {
            if (card == this)
            {
                continue;
            }

            card.transform.localPosition = transform.localPosition + new Vector3(0, -40, 0) * (card.RowIndex - RowIndex);
        }
    }

    public bool IsConsecutiveInGroup(List<CardController> list_card)
    {
        // Group rule: an empty group accepts only rank 0; otherwise the card needs the same suit
        // and a rank one above the last card, e.g. rank 4 on rank 3.
        return (list_card.Count == 0 && Data.Rank == 0)
            || list_card.Count > 0 && Data.Suit == list_card.Last().Data.Suit && Data.Rank == list_card.Last().Data.Rank + 1;
    }

    public bool IsConsecutiveInColumn(List<CardController> list_card)
    {
        // Column rule: an empty column accepts only rank 12; otherwise the card needs the opposite
        // color and a rank one below the last card, e.g. a red rank 6 on a black rank 7.
        return (list_card.Count == 0 && Data.Rank == 12)
            || list_card.Count > 0 && Data.Color != list_card.Last().Data.Color && Data.Rank == list_card.Last().Data.Rank - 1;
    }

    // thẻ được add vào group
    public void OnAddCard()
    {
        StartCoroutine(CoAddCard());
    }

    // coroutine thêm thẻ
    IEnumerator CoAddCard()
    {
        // The container shows for the 0.75 seconds of animation and is hidden again at the end.
        IconContainer.SetActive(true);

        float duration = 0.5f;

        // tween thẻ
        TweenScale tween_scale = Icon.GetComponent<TweenScale>();
        // First phase, 0.5 s: the icon grows from nothing to 1.5 scale while its alpha rises to
        // 0.66.
        tween_scale.ResetToBeginning();
        tween_scale.from = new Vector3(0f, 0f, 0f);
        tween_scale.to = new Vector3(1.5f, 1.5f, 1f);
        tween_scale.duration = duration;
        tween_scale.PlayForward();

        // tween trạng thái
        TweenAlpha tween_alpha = Icon.GetComponent<TweenAlpha>();
        tween_alpha.ResetToBeginning();
        tween_alpha.from = 0f;
        tween_alpha.to = 0.66f;
        tween_alpha.duration = duration;
        tween_alpha.PlayForward();

        yield return new WaitForSeconds(duration);

        duration = 0.25f;

        // Second phase, 0.25 s: the icon shrinks back to normal size and fades to 0.3 alpha.
        tween_scale.ResetToBeginning();
        tween_scale.from = new Vector3(1.5f, 1.5f, 1f);
        tween_scale.to = new Vector3(1f, 1f, 1f);
        tween_scale.duration = duration;
        tween_scale.PlayForward();

        tween_alpha.ResetToBeginning();
        tween_alpha.from = 0.66f;
        tween_alpha.to = 0.3f;
        tween_alpha.duration = duration;
        tween_alpha.PlayForward();

        yield return new WaitForSeconds(duration);

        IconContainer.SetActive(false);
    }

    #region Effect
    // rải bài (native Position)
    public void DoDistribute()
    {
        // Activated before the coroutine starts, because a coroutine cannot start on an inactive
        // object.
        gameObject.SetActive(true);
        StartCoroutine(CoDistribute());

        PlaySound(SoundCode.SORT_CARD);
    }

    // coroutine rải bài
    IEnumerator CoDistribute()
    {
        // Recomputes the same column slot as SetColumn from the stored ColumnIndex and RowIndex,
        // so SetColumn must have set them first.
        int num_card_opened = InGameScreen.Instance.GetNumCardOpenedInColumn(ColumnIndex, RowIndex);
        int num_card_closed = RowIndex + 1 - num_card_opened;

        Vector3 position = new Vector3(-307.5f, 330, 0) + new Vector3(102.5f, 0, 0) * ColumnIndex + new Vector3(0, -40, 0) * num_card_opened + new Vector3(0, -15, 0) * num_card_closed;

        TweenPosition tween_position = GetComponent<TweenPosition>();
        tween_position.ResetToBeginning();
        tween_position.worldSpace = false;
        // Each dealt card flies from the queue container at index 3 over 0.2 s.
        tween_position.from = InGameScreen.Instance.ListQueueContainers[3].transform.localPosition;
        tween_position.to = position;

        float duration = 0.2f;
        tween_position.duration = duration;
        tween_position.PlayForward();

        // thẻ đang mở: lật thẻ
        if (IsOpened)
        {
            yield return new WaitForSeconds(duration);

            duration = 0.12f;
            // An opened card shows its back and turns edge-on (x scale -1 to 0), then switches to
            // its face and widens to full size, 0.12 s for each half.
            SetOpen(false);

            TweenScale tween_scale = GetComponent<TweenScale>();
            tween_scale.ResetToBeginning();
            tween_scale.from = new Vector3(-1f, 1f, 1f);
            tween_scale.to = new Vector3(0f, 1f, 1f);
            tween_scale.duration = duration;
            tween_scale.PlayForward();


            yield return new WaitForSeconds(duration);

            SetOpen(true);

            tween_scale.ResetToBeginning();
            tween_scale.from = new Vector3(0f, 1f, 1f);
            tween_scale.to = new Vector3(1f, 1f, 1f);
            tween_scale.duration = duration;
            tween_scale.PlayForward();


            yield return new WaitForSeconds(duration);

            tween_scale.enabled = false;
        }

        else
        {
            // A closed card just waits for the flight to end.
            yield return new WaitForSeconds(duration);
        }

        tween_position.enabled = false;
    }
    #endregion



    #region WinEffect
    public void DoWinEffect(int index)
    {
        // tween thẻ
        StartCoroutine(CoWinEffect(index));
    }

    IEnumerator CoWinEffect(int index)
    {
        // Mode 0 sends the card to the first square corner, then loops 50 times round corners 0,
        // 1, 2, 3 and back to 0 in world space, 1.35 s per leg. Index values other than 0 and 1 do
        // nothing.
        if (index == 0)
        {
            Vector3 from = transform.position;

            TweenPosition tween_position = GetComponent<TweenPosition>();
            tween_position.worldSpace = true;
            tween_position.ResetToBeginning();
            tween_position.from = from;
            tween_position.to = InGameScreen.Instance.SquareEffect.ListCards[0].transform.position;

            float duration = 1.35f;
            tween_position.duration = duration;
            tween_position.PlayForward();

            for (int i = 0; i < 50; i++)
            {
                yield return new WaitForSeconds(duration);

                tween_position.ResetToBeginning();
                // Each leg starts from the corner's current position, so the card follows corners
                // that move.
                tween_position.from = InGameScreen.Instance.SquareEffect.ListCards[0].transform.position;
                tween_position.to = InGameScreen.Instance.SquareEffect.ListCards[1].transform.position;
                tween_position.duration = duration;
                tween_position.PlayForward();

                yield return new WaitForSeconds(duration);

                tween_position.ResetToBeginning();
                tween_position.from = InGameScreen.Instance.SquareEffect.ListCards[1].transform.position;
                tween_position.to = InGameScreen.Instance.SquareEffect.ListCards[2].transform.position;
                tween_position.duration = duration;
                tween_position.PlayForward();

                yield return new WaitForSeconds(duration);

                tween_position.ResetToBeginning();
                tween_position.from = InGameScreen.Instance.SquareEffect.ListCards[2].transform.position;
                tween_position.to = InGameScreen.Instance.SquareEffect.ListCards[3].transform.position;
                tween_position.duration = duration;
                tween_position.PlayForward();

                yield return new WaitForSeconds(duration);

                tween_position.ResetToBeginning();
                tween_position.from = InGameScreen.Instance.SquareEffect.ListCards[3].transform.position;
                tween_position.to = InGameScreen.Instance.SquareEffect.ListCards[0].transform.position;
                tween_position.duration = duration;
                tween_position.PlayForward();
            }
        }

        else if (index == 1)
        {
            // Higher values get lower depth: value 30 passes 170, value 10 passes 190.
            SetDepth(200 - Data.Value);

            // Values below 26 join the first cycle and the rest join the second. The card then
            // tweens its local position and rotation to ListCards[Value] over 0.6 s.
            if (Data.Value < 26)
            {
                transform.parent = InGameScreen.Instance.CycleEffect.ListCycle[0].transform;
            }
            else
            {
                transform.parent = InGameScreen.Instance.CycleEffect.ListCycle[1].transform;
            }

            Vector3 from = transform.localPosition;

            // chuyển động thẻ
            TweenPosition tween_position = GetComponent<TweenPosition>();
            tween_position.ResetToBeginning();
            tween_position.worldSpace = false;
            tween_position.from = from;
            tween_position.to = InGameScreen.Instance.CycleEffect.ListCards[Data.Value].transform.localPosition;

            float duration = 0.6f;
            tween_position.duration = duration;
            tween_position.PlayForward();

            Vector3 from_euler = transform.localEulerAngles;

            // chuyển động góc coi thẻ
            TweenRotation tween_rotation = GetComponent<TweenRotation>();
            tween_rotation.ResetToBeginning();
            tween_rotation.from = from_euler;
            tween_rotation.to = InGameScreen.Instance.CycleEffect.ListCards[Data.Value].transform.localEulerAngles;

            tween_rotation.duration = duration;
            tween_rotation.PlayForward();

            TweenRotation parent_tween_rotation = null;
            // The cards with values 12 and 38 restart their cycle's rotation tween.
            if (Data.Value == 12)
            {
                parent_tween_rotation = InGameScreen.Instance.CycleEffect.ListCycle[0].GetComponent<TweenRotation>();
            }
            else if (Data.Value == 38)
            {
                parent_tween_rotation = InGameScreen.Instance.CycleEffect.ListCycle[1].GetComponent<TweenRotation>();
            }

            if (parent_tween_rotation != null)
            {
                parent_tween_rotation.ResetToBeginning();
                parent_tween_rotation.PlayForward();
            }
        }
    }
    #endregion

    // chỉnh sửa gợi ý thẻ (card thay đổi vào group)
    public void SetHint(bool hint)
    {
        Selected.gameObject.SetActive(hint);
        IsHinting = hint;
    }

    // chỉnh sửa depth của card
    public void SetDepth(int depth)
    {
        // For example, row 4 gives panel depth 7.
        GetComponent<UIPanel>().depth = 3 + depth;
    }

    // phát âm thanh thẻ
    public void PlaySound(SoundCode sound_code)
    {
        // When sound is off, nothing is stopped or played.
        if (!SoundManager.Instance.IsPlaySound)
        {
            return;
        }

        AudioSource a_source = GetComponent<AudioSource>();
        a_source.Stop();

        switch (sound_code)
        {
            case SoundCode.ADD_GROUP: a_source.clip = SoundManager.Instance.SoundAddGroup; break;
            case SoundCode.WRONG_CARD: a_source.clip = SoundManager.Instance.SoundWrongCard; break;
            case SoundCode.SORT_CARD: a_source.clip = SoundManager.Instance.SoundSortCard; break;
        }

        // A code not listed in the switch replays whatever clip was assigned last.
        a_source.Play();
    }
}
