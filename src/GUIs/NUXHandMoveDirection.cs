/*
 * The axis a NUX hand animation moves along: X or Y.
 */
namespace VRPlayer.GUIs {
    public enum NUXHandMoveDirection {
        X,
        Y
    }
}
