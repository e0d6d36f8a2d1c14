// Replacement for the outside asset Animation Instancing (GPU animation renderer, not rebuilt here), written from its callers: its settings.
namespace AnimationInstancing
{
    public class AnimationInstancingMgr
    {
        private static AnimationInstancingMgr instance;

        public static AnimationInstancingMgr Instance => instance ??= new AnimationInstancingMgr();

        public bool UseInstancing;
    }
}
