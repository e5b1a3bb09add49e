/*
 * Moves the player avatar each frame by StickController's move vector, then clamps it so the
 * sprite stays inside the camera view measured in Awake. Particle hits are scored against
 * Hunger.Play: while it is set they add a second of survival time and show floating text,
 * otherwise they end the game. buffPlayer switches the scale between buffScale and 1, and the
 * clamp then adjusts because it uses the sprite's world bounds.
 */
using UnityEngine;

public class Player : Singleton<Player> {

    [SerializeField]
    private float moveSpeed;
    [SerializeField]
    private StickController stickController;

    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private Vector2 buffScale = Vector2.zero;
    private Vector2 leftBottomLimit = Vector2.zero;
    private Vector2 rightTopLimit = Vector2.zero;

    public void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // The screen corners are converted to world space only once, so later camera moves or
        // resolution changes are not reflected in the limits.
        leftBottomLimit = Camera.main.ScreenToWorldPoint(Vector2.zero);
        rightTopLimit = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
    }

    public void OnDisable() {
        // Resets to the world origin so the next enable starts there.
        transform.position = Vector2.zero;
    }

    public void Update() {
        // Translate with no Space argument moves in the player's local axes, so a rotated player
        // would move along its rotated axes.
        transform.Translate(stickController.getMoveValue() * moveSpeed * Time.smoothDeltaTime);
        limitPosition();
    }

    public void OnParticleCollision() {
        if (Hunger.Play) {
            // The text appears 0.3 world units above the player.
            Singleton<UIManager>.Instance.showIncreaseSecondText(transform.position + Vector3.up * 0.3f);
            Singleton<GameManager>.Instance.increaseSurvivalTime(1);
        } else {
            Singleton<GameManager>.Instance.endGame(false);
        }
    }

    public void buffPlayer(bool buff) {
        if (buff) {
            transform.localScale = buffScale;
        } else {
            transform.localScale = Vector2.one;
        }
    }

    private void limitPosition() {
        // Bounds are in world units and include scale, so a buffed player is clamped tighter; with
        // view x from -3 to 3 and width 1, x stays within -2.5..2.5.
        float halfBoundsWidth = spriteRenderer.bounds.size.x * 0.5f;
        float halfBoundsHeight = spriteRenderer.bounds.size.y * 0.5f;

        Vector2 position = transform.position;

        position.x = Mathf.Clamp(position.x, leftBottomLimit.x + halfBoundsWidth, rightTopLimit.x - halfBoundsWidth);
        position.y = Mathf.Clamp(position.y, leftBottomLimit.y + halfBoundsHeight, rightTopLimit.y - halfBoundsHeight);

        transform.position = position;
    }
}
