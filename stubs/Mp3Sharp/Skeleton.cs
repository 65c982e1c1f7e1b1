// SKELETON: to be replaced by the real stand-in.
namespace Mp3Sharp
{
    public class Mp3Stream { }
}
