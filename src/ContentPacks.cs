/*
 * Registers the mod's one item with the game's content system. Initialize subscribes to the
 * provider-collection event, and the handler passes this object back as a provider. The loading
 * steps then fill a content pack that is kept in a field and copy it into the game's output.
 * LoadStaticContentAsync must run before GenerateContentPackAsync, because the copy reads the pack
 * that the load step filled.
 */
using RoR2;
using RoR2.ContentManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace WickedRingRevived
{
    internal class ContentPacks : IContentPackProvider
    {
        public string identifier => "com.ixladex.wickedringrevived";

        internal ContentPack contentPack = new();

        public void Initialize()
        {
            ContentManager.collectContentPackProviders += ContentManager_collectContentPackProviders;
        }

        private void ContentManager_collectContentPackProviders(ContentManager.AddContentPackProviderDelegate addContentPackProvider)
        {
            addContentPackProvider(this);
        }

        public IEnumerator LoadStaticContentAsync(LoadStaticContentAsyncArgs args)
        {
            contentPack.identifier = identifier;

            var items = new List<ItemDef>();
            // Definition is a static property set by the wickedItem constructor, so an item must
            // be constructed before content loading starts.
            items.Add(wickedItem.Definition);
            contentPack.itemDefs.Add(items.ToArray());

            args.ReportProgress(1f);
            yield break;
        }
        public IEnumerator GenerateContentPackAsync(GetContentPackAsyncArgs args)
        {
            ContentPack.Copy(contentPack, args.output);
            args.ReportProgress(1f);
            yield break;
        }
        public IEnumerator FinalizeAsync(FinalizeAsyncArgs args)
        {
            args.ReportProgress(1f);
            yield break;
        }
    }
}
