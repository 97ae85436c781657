using UnityEngine;

/// <summary>
/// A column of the tile array: a bottom tile, the floor the player stands on, and a top tile that opens
/// (rises) to a separation and then collides (slams down) by the array's minimum separation, so that the
/// columns opened to the minimum shut and crush whoever stands on them.
/// Positions are fractions of the screen measured from its top, as RelativeScreenPosition takes them.
/// </summary>
public class TilePair : MonoBehaviour
{
	public delegate void TilePairEventHandler(int pairId);
	public event TilePairEventHandler onReadyToCollide;
	public event TilePairEventHandler onReadyToSeparate;

	// where the tiles are placed when the column is shut (the same places as BonusStageController's):
	// the tiles are 1.4 screens high with their pivot at their middle, so they meet at the floor
	private const float TOP_TILE_POS = -0.2f;
	/// <summary>
	/// The tiles are 1.4 screens high, so the top tile's lower edge sits at -0.2 + 0.7 = 0.5 and
	/// the bottom tile's upper edge at 1.2 - 0.7 = 0.5, which is FLOOR_POS.
	/// </summary>
	private const float BOTTOM_TILE_POS = 1.2f;
	private const float FLOOR_POS = 0.5f;

	// the separation of a column that is opened out of the screen
	private const float OPEN_SEPARATION = 2f;

	public Transform tilePrefab;
	public Transform tileExplosion;
	public TileArray parentTileArray;

	public int pairId;
	public float leftPos;
	public float verticalOffset;
	public float width;
	public float tileHeight;
	/// <summary>
	/// These are counts of tile steps. GetMinSeparation, GetMaxSeparation and RandomSeparation
	/// multiply them by tileHeight.
	/// </summary>
	public int minVerticalSeparation;
	public int maxVerticalSeparation;

	// current gap between the top tile and the floor, in fractions of the screen height
	public float separation;

	public float animTimeSeparation;
	public float animTimeCollision;
	/// <summary>
	/// This delays only the slam of Collide. Separate takes its start delay from asymmetricOffset
	/// instead.
	/// </summary>
	public float delay;
	/// <summary>
	/// This is the upper bound of the random start delay that Separate may add.
	/// </summary>
	public float asymmetricOffset;

	public float movementSpeed;
	public Vector3 movementDir;

	/// <summary>
	/// isBackground and closed are copied into each tile when CreateTile runs, so later changes
	/// don't reach tiles that already exist.
	/// </summary>
	public bool isBackground;
	public bool isExtraPair;
	public bool closed;
	public bool disabled;
	public bool destroyed;

	private Tile topTile;
	private Tile bottomTile;
	private RelativeScreenAnimator topTileAnim;
	private Material material;
	/// <summary>
	/// Tells OnTopTileAnimCompleted whether the move that just ended was a slam or an opening.
	/// </summary>
	private bool colliding;
	/// <summary>
	/// Set by Stop and StageClear and cleared only by Init. While it is set, Separate and Collide
	/// do nothing and no event is raised.
	/// </summary>
	private bool stopped;

	/// <summary>
	/// Puts the column at the floor, then spawns its tiles. Separate, Collide and StageClear use
	/// topTileAnim, so this must run first. A separation set beforehand places the top tile that
	/// much higher.
	/// </summary>
	public void Init()
	{
		destroyed = false;
		stopped = false;
		colliding = false;

		Vector3 pos = transform.position;
		// Viewport y counts from the bottom, so the from-the-top fraction is flipped. With
		// verticalOffset 0 this gives 1 - 0.5 = 0.5. The depth keeps the column at its current
		// distance from the camera.
		Vector3 floor = Camera.main.ViewportToWorldPoint(new Vector3(leftPos, 1f - (FLOOR_POS + verticalOffset), Camera.main.WorldToViewportPoint(pos).z));
		pos.x = floor.x;
		pos.y = floor.y;
		transform.position = pos;

		topTile = CreateTile(true);
		bottomTile = CreateTile(false);

		// Positions count from the top, so subtracting the separation raises the tile. With
		// separation 0.3 it starts at -0.2 - 0.3 = -0.5.
		topTile.Init(leftPos, TOP_TILE_POS + verticalOffset - separation, width, material);
		bottomTile.Init(leftPos, BOTTOM_TILE_POS + verticalOffset, width, material);

		topTileAnim = topTile.GetRelativeScreenAnimator();
		topTileAnim.Init();
		topTileAnim.onAnimCompleted += OnTopTileAnimCompleted;
	}

	/// <summary>
	/// The tile may be a pooled one from an earlier use, so every field it takes from its pair is
	/// set again here.
	/// </summary>
	private Tile CreateTile(bool isTop)
	{
		GameObject go = PoolManager.Spawn(tilePrefab.gameObject, transform.position, tilePrefab.rotation);
		// Parenting lets Update's movement carry the tile. ReturnToPoolOrDestroy unparents it
		// again.
		go.transform.parent = transform;

		Tile tile = go.GetComponent<Tile>();
		tile.parentTilePair = this;
		tile.isTopTile = isTop;
		tile.closed = closed;
		tile.isBackground = isBackground;
		tile.tileExplosion = tileExplosion;
		return tile;
	}

	void Update()
	{
		// A zero or negative speed leaves the column where it is.
		if (movementSpeed > 0)
		{
			transform.position += movementDir * movementSpeed * TimeController.Instance.DeltaTime;
		}
	}

	/// <summary>
	/// Init placed this transform at the floor, so the transform itself is the floor position.
	/// </summary>
	public Transform GetFloorPosition()
	{
		return transform;
	}

	public float GetMinSeparation()
	{
		return minVerticalSeparation * tileHeight;
	}

	public float GetMaxSeparation()
	{
		return maxVerticalSeparation * tileHeight;
	}

	public float RandomSeparation()
	{
		// The int overload of Random.Range excludes its maximum, hence the + 1. With min 1, max 3
		// and tileHeight 0.1 the result is 0.1, 0.2 or 0.3.
		return Random.Range(minVerticalSeparation, maxVerticalSeparation + 1) * tileHeight;
	}

	/// <summary>
	/// Opens the column to the separation; the columns that may be offset start after a random part of the asymmetric offset.
	/// </summary>
	public void Separate(float sep, bool useAsymmetricOffset)
	{
		if (destroyed || stopped)
			return;

		// The move is relative to the current gap and is negative when the column narrows. Going
		// from 0.1 to 0.3 raises the tile by 0.2.
		float amount = sep - separation;
		// The target is stored at once, so a Collide issued before the animation ends counts from
		// it.
		separation = sep;
		colliding = false;

		float startDelay = (useAsymmetricOffset && asymmetricOffset > 0) ? Random.Range(0f, asymmetricOffset) : 0f;
		topTileAnim.MoveBy(Vector3.up * amount, animTimeSeparation, startDelay);
	}

	/// <summary>
	/// Slams the top tile down by the minimum separation of the array: the columns at the minimum shut.
	/// </summary>
	public void Collide(float minSeparation)
	{
		if (destroyed || stopped)
			return;

		// A column at the minimum ends at 0, which is shut. With minSeparation 0.1, a gap of 0.3
		// keeps 0.2.
		separation -= minSeparation;
		colliding = true;

		topTileAnim.MoveBy(Vector3.down * minSeparation, animTimeCollision, delay);
	}

	/// <summary>
	/// Each finished move raises one event: onReadyToSeparate after a slam, onReadyToCollide after
	/// an opening.
	/// </summary>
	private void OnTopTileAnimCompleted()
	{
		if (destroyed || stopped)
			return;

		if (colliding)
		{
			// Cleared before the handler runs, so a Separate or Collide called from the handler
			// sets its own state.
			colliding = false;
			if (onReadyToSeparate != null)
			{
				onReadyToSeparate(pairId);
			}
		}
		else if (onReadyToCollide != null)
		{
			onReadyToCollide(pairId);
		}
	}

	/// <summary>
	/// Opens the column for good: its top tile explodes.
	/// </summary>
	public void Destroy()
	{
		// Set first, so a completion raised while the top tile is released is ignored.
		destroyed = true;

		if (topTile != null)
		{
			ReleaseTopTile();
			Tile tile = topTile;
			// Nulled before it explodes, so DestroyTiles won't also return the exploding tile to
			// the pool.
			topTile = null;
			tile.ExplodeDelayed(-1, 0f);
		}
	}

	/// <summary>
	/// Opens the floor of the column (the player comes up through it): its bottom tile explodes.
	/// </summary>
	public void OpenBottomTile()
	{
		// The column keeps animating. GetTileWorldWidth falls back to the top tile from now on.
		if (bottomTile != null)
		{
			Tile tile = bottomTile;
			bottomTile = null;
			tile.ExplodeDelayed(-1, 0f);
		}
	}

	private void ReleaseTopTile()
	{
		topTileAnim.Stop();
		// Stopped before unhooking, and nulled after, so that Stop and StageClear skip it.
		topTileAnim.onAnimCompleted -= OnTopTileAnimCompleted;
		topTileAnim = null;
	}

	/// <summary>
	/// Returns both tiles to the pool. destroyed and stopped stay as they are until the next Init.
	/// </summary>
	public void DestroyTiles()
	{
		if (topTile != null)
		{
			ReleaseTopTile();
			PoolManager.ReturnToPoolOrDestroy(topTile.gameObject);
			topTile = null;
		}

		if (bottomTile != null)
		{
			PoolManager.ReturnToPoolOrDestroy(bottomTile.gameObject);
			bottomTile = null;
		}
	}

	/// <summary>
	/// The column stops where it is and raises no more events.
	/// </summary>
	public void Stop()
	{
		stopped = true;

		if (topTileAnim != null)
		{
			topTileAnim.Stop();
		}
	}

	/// <summary>
	/// The stage is clear: the column opens out of the screen and stays so.
	/// </summary>
	public void StageClear()
	{
		// Set first, so the completion of this last opening raises no event either.
		stopped = true;

		if (topTileAnim != null)
		{
			// The move is relative. From a gap of 0.3 the tile rises 1.7 to reach 2.
			topTileAnim.MoveBy(Vector3.up * (OPEN_SEPARATION - separation), animTimeSeparation, 0f);
			separation = OPEN_SEPARATION;
		}
	}

	public void ShowStripes(bool v)
	{
		if (topTile != null)
			topTile.ShowStripes(v);
		if (bottomTile != null)
			bottomTile.ShowStripes(v);
	}

	public void Select()
	{
		if (topTile != null)
			topTile.Select();
		if (bottomTile != null)
			bottomTile.Select();
	}

	public void Unselect()
	{
		if (topTile != null)
			topTile.Unselect();
		if (bottomTile != null)
			bottomTile.Unselect();
	}

	/// <summary>
	/// The tiles' own material (the tiles that don't share one); kept for the tiles created later.
	/// </summary>
	public void SetMaterial(Material m, bool playAnim)
	{
		// Stored even when there are no tiles, so that Init passes it to the tiles it creates.
		material = m;

		if (topTile != null)
			topTile.SetMaterial(m, playAnim);
		if (bottomTile != null)
			bottomTile.SetMaterial(m, playAnim);
	}

	public void SetSharedMaterial(Material m)
	{
		if (topTile != null)
			topTile.SetSharedMaterial(m);
		if (bottomTile != null)
			bottomTile.SetSharedMaterial(m);
	}

	/// <summary>
	/// Flashes the tiles' own material once.
	/// </summary>
	public void PlayColorAnimation()
	{
		// Does nothing until SetMaterial has given a material.
		if (material != null)
		{
			SetMaterial(material, true);
		}
	}

	public void StartColorAnimation()
	{
		if (topTile != null)
			topTile.PlayColorAnim();
		if (bottomTile != null)
			bottomTile.PlayColorAnim();
	}

	/// <summary>
	/// The width of the column in the world.
	/// </summary>
	public float GetWorldWidth()
	{
		Camera cam = Camera.main;
		// The width is measured at the column's own depth. A width of 0.25 is a quarter of the
		// viewport's width at that depth.
		float depth = cam.WorldToViewportPoint(transform.position).z;
		return (cam.ViewportToWorldPoint(new Vector3(width, 0, depth)) - cam.ViewportToWorldPoint(new Vector3(0, 0, depth))).magnitude;
	}

	/// <summary>
	/// The width of the column's tile as it is drawn.
	/// </summary>
	public float GetTileWorldWidth()
	{
		// The bottom tile is preferred, and the top one is used once the floor has opened. With
		// neither tile the width is 0.
		Tile tile = bottomTile != null ? bottomTile : topTile;
		return tile != null ? tile.GetTileWorldWidth() : 0f;
	}
}
