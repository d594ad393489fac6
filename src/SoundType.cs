// The sounds GDK_SFXController plays.
public enum SoundType {
	ButtonPressed,
	VirtualItemPurchased
}
