/*
 * Particle subtype that adds a freely settable size value.
 */
namespace Arkanoid {
    public class ExplosionParticle: Particle {
private float mSize;

public float Size {
    get {
        return mSize;
    }
    set {
        mSize = value;
    }
}
    }
}
