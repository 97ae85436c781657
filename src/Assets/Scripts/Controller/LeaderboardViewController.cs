/*
 * Shows a paged leaderboard. On show it spawns pageSize row objects stacked around
 * referencePosition and fills them from a cached list of ten entries sorted by score. Update then
 * counts down changePageTime and moves the rows to the next page, cycling through pageCount pages.
 * Hide destroys the rows and stops paging, so rows exist only while the view is shown.
 * GetLeaderboardInfo rebuilds the entries once per show from fixed entries plus the player's
 * stored highscore, and renumbers positions after sorting.
 */
using System.Collections.Generic;

using UnityEngine;

public class LeaderboardViewController : MenuController
{
    /// <summary>
    /// Seconds left before the next page swap. Update counts it down, and it is reset to
    /// changePageTime after each swap and on every show.
    /// </summary>
    private float currentTimeToChangePage = 0;
    private bool changePages = false;

    public GameObject itemPrefab;
    public Transform images;
    public Transform referencePosition;
    public Camera cam;

    public int pageSize = 3;

    private int pageCount = 3;
    private float changePageTime = 3.5f;
    
    
    private float updateItemDelay = 0.15f;    
    public float yViewportOffset = 0.12f;
    /// <summary>
    /// Vertical distance in world units between rows. It stays 10 unless Init recomputes it from
    /// yViewportOffset.
    /// </summary>
    private float yOffset = 10f;
    
    private int currentPageIndex = 0;

    private List<LeaderboardItemViewController> items = new List<LeaderboardItemViewController>();

    private List<LeaderboardItemInfo> leaderboardInfo = new List<LeaderboardItemInfo>();

    public override void Update() 
    {
        // Paging runs only while the view is shown, enabled and has rows. Otherwise the timer is
        // frozen, not reset.
        if (!visible || !changePages || items == null || items.Count == 0) return;

        // Counts with TimeController's delta, so page timing follows whatever that controller
        // reports each frame.
        currentTimeToChangePage -= TimeController.Instance.DeltaTime;
        if (currentTimeToChangePage <= 0) 
        {
            ChangePage();
            currentTimeToChangePage = changePageTime;
        }
    }

    private void DestroyItems() {
        if (items != null) {
            for (int i=0; i<items.Count; i++) {
                LeaderboardItemViewController item = items[i];
                Destroy(item.gameObject);
            }
            items.Clear();
        }
    }

    public void CreateItems() {
        DestroyItems();

        if (referencePosition != null) {
            RelativeScreenPosition rs = referencePosition.GetComponent<RelativeScreenPosition>();
            if (rs != null) {
                // Refreshes the anchor's screen-relative position before it is read, so the rows
                // are placed against the current screen layout.
                rs.UpdatePosition();
            }
        }

        items.Clear();
        // Centres the rows on the anchor. With pageSize 3, offsetRef is 1, so row 0 sits yOffset
        // above the anchor, row 1 on it and row 2 yOffset below.
        int offsetRef = Mathf.FloorToInt(pageSize / 2f);
        for (int i=0; i<pageSize; i++) {
            LeaderboardItemViewController item = Instantiate(itemPrefab).GetComponent<LeaderboardItemViewController>();
            item.Init();
            item.transform.position = referencePosition.transform.position - (Vector3.up * yOffset * (i - offsetRef));
            items.Add(item);
        }
        
    }

    public override void Init()
    {
        base.Init();

        if (yViewportOffset > 0f) {
            float screenRatio = (float)Screen.width / (float)Screen.height;
            // Row spacing is a fraction of the camera's visible height, scaled by aspect ratio.
            // orthographicSize 5, yViewportOffset 0.12 and a 16:9 screen give 2 * 5 * 0.12 * 1.78
            // ≈ 2.13 units, and cam must be set for this.
            yOffset = 2f * cam.orthographicSize * yViewportOffset * screenRatio;
        }

        if (images != null) images.gameObject.SetActive(false);


    }

    public override void ShowContent()
    {   
        CreateItems();

        currentPageIndex = 0;
        currentTimeToChangePage = changePageTime;
        changePages = true;

        // Emptying the cache forces GetLeaderboardInfo to rebuild, so the player's current
        // highscore is read and sorted again on each show.
        leaderboardInfo.Clear();

        List<LeaderboardItemInfo> info = GetLeaderboardInfo();

        for (int i=0; i<items.Count; i++) {
            LeaderboardItemViewController item = items[i];
            // Rows get the first pageSize entries, with even-indexed rows passing true. Each row
            // starts 0.15 s after the one before it.
            item.Show(info[i], (i % 2) == 0, updateItemDelay * i);
        }

        if (images != null) images.gameObject.SetActive(true);
    }

    private void ChangePage()
    {
        // Wraps after pageCount pages, so indices go 0, 1, 2, 0.
        currentPageIndex = (currentPageIndex + 1) % pageCount;
        
        List<LeaderboardItemInfo> info = GetLeaderboardInfo();

        // First entry of the page: with pageSize 3, pages 0, 1 and 2 start at entries 0, 3 and 6.
        // pageCount * pageSize must not exceed the entry count, or the info lookup throws.
        int itemsIndex = currentPageIndex * pageSize;
        for (int i=0; i<items.Count; i++) {
            LeaderboardItemViewController item = items[i];
            item.ChangeItem(info[itemsIndex + i], updateItemDelay * i);
        }

    }


    public override void Hide()
    {
        base.Hide();
        DestroyItems();
        changePages = false;
        if (images != null) images.gameObject.SetActive(false);
    }


    private List<LeaderboardItemInfo> GetLeaderboardInfo()
    {
        // Returns the cached list between shows, so page swaps reuse the same sorted data.
        if (leaderboardInfo.Count > 0) return leaderboardInfo;

        List<LeaderboardItemInfo> info = new List<LeaderboardItemInfo>();
        info.Add(new LeaderboardItemInfo() { Position = 1, User = "Lemmy", Score = 521 });
        info.Add(new LeaderboardItemInfo() { Position = 2, User = "ZeroX", Score = 140 });
        info.Add(new LeaderboardItemInfo() { Position = 3, User = "Retro", Score = 111 });
        info.Add(new LeaderboardItemInfo() { Position = 4, User = "Hexagon", Score = 94 });
        info.Add(new LeaderboardItemInfo() { Position = 5, User = "Ranxerox", Score = 64 });
        info.Add(new LeaderboardItemInfo() { Position = 6, User = "Pacman", Score = 31 });
        info.Add(new LeaderboardItemInfo() { Position = 7, User = "Harry", Score = 7 });
        info.Add(new LeaderboardItemInfo() { Position = 8, User = "Rocker", Score = 66 });
        info.Add(new LeaderboardItemInfo() { Position = 9, User = "Lester", Score = 99 });
        GameStateInfo gameInfo = GameStateManager.Instance.GetGameInfo();
        info.Add(new LeaderboardItemInfo() { Position = 10, User = "You", Score = gameInfo.Highscore });

        // Sorts highest score first, and the preset Position values are overwritten below. For
        // example, a highscore of 100 sorts between 111 and 99 and becomes position 4.
        info.Sort((x, y) => y.Score.CompareTo(x.Score));
        for (int i=0; i<info.Count; i++) {
            info[i].Position = i+1;
        }

        leaderboardInfo = info;

        return info;
    }
}

/// <summary>
/// Plain data for one leaderboard row; Position is rewritten after sorting.
/// </summary>
public class LeaderboardItemInfo
{
    public int Position;
    public string User;
    public int Score;
}
