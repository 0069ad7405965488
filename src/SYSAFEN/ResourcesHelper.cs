/*
 * Builds Resources folder paths for the images of items, rewards, badges, flags and tournament
 * marks, and loads them with Unity's Resources.Load as either a Texture or a Sprite. The reward
 * loaders share one switch, RewardThumbnailPath, so a reward kind maps to the same path whether a
 * Texture or a Sprite is asked for. The single-purpose loaders further down repeat some of those
 * paths by hand. Nothing is cached, so each call goes to Resources again, and a path with no asset
 * behind it gives null from Resources.Load rather than an exception.
 */
using BaseFrame;
using UnityEngine;

namespace SYSAFEN
{
    /// <summary>
    /// Loads the thumbnails and marks of items, rewards, badges and flags from their Resources paths.
    /// </summary>
    public static class ResourcesHelper
    {
        /// <summary>
        /// Shared prefix of most thumbnail paths; it ends in a slash so a sub-folder can be
        /// appended directly, e.g. THUMBNAIL + "Etc/SYSAFEN_exp_thum".
        /// </summary>
        private const string THUMBNAIL = "Texture/UI/Item/Thumbnail/";

        /// <summary>The thumbnail of a reward: its kind, and the item index where the kind has several.</summary>
        public static Texture LoadRewardThumbnailTexture(RewardItemType type, int index = 0, int count = 0)
        {
            // The path depends only on the kind and the index; e.g. Rod with index 3 loads
            // "Texture/UI/Item/Thumbnail/Rod/SYSAFEN_item_rod_thum3".
            return Resources.Load<Texture>(RewardThumbnailPath(type, index));
        }

        public static Texture LoadRewardThumbnailTexture(int type, int index, int count = 0)
        {
            // The int is cast straight to RewardItemType, so a number that is no member of the
            // enum falls to the switch's default and loads the none thumbnail.
            return LoadRewardThumbnailTexture((RewardItemType)type, index, count);
        }

        public static Sprite LoadRewardThumbnailItem(int type, int index)
        {
            // Same path as the Texture overloads; Resources.Load<Sprite> finds the asset only if
            // it was imported as a sprite.
            return Resources.Load<Sprite>(RewardThumbnailPath((RewardItemType)type, index));
        }

        private static string RewardThumbnailPath(RewardItemType type, int index)
        {
            // Gold and Diamond ignore the index and use the top-menu currency images, the item and
            // sponsor kinds append the index to a fixed base name, and any other kind gets the
            // none thumbnail.
            switch (type)
            {
                case RewardItemType.Gold: return "Texture/UI/Common/SYSAFEN_upmenu_gold_img02";
                case RewardItemType.Diamond: return "Texture/UI/Common/SYSAFEN_upmenu_dia_img02";
                case RewardItemType.Exp: return THUMBNAIL + "Etc/SYSAFEN_exp_thum";
                case RewardItemType.Rod: return string.Format(THUMBNAIL + "Rod/SYSAFEN_item_rod_thum{0}", index);
                case RewardItemType.Reel: return string.Format(THUMBNAIL + "Reel/SYSAFEN_item_reel_thum{0}", index);
                case RewardItemType.Lure: return string.Format(THUMBNAIL + "Lure/SYSAFEN_item_lure_thum{0}", index);
                case RewardItemType.Line: return string.Format(THUMBNAIL + "Line/SYSAFEN_item_Line_thum{0}", index);
                // The three capsule kinds share one image set and are told apart only by the
                // index.
                case RewardItemType.AttackCapsule:
                case RewardItemType.SpeedCapsule:
                case RewardItemType.ExpCapsule: return string.Format(THUMBNAIL + "Capsule/SYSAFEN_item_capsule_thum{0}", index);
                case RewardItemType.Cap: return string.Format(THUMBNAIL + "Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", index);
                case RewardItemType.Sunglasses: return string.Format(THUMBNAIL + "Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", index);
                case RewardItemType.TshirtFront: return string.Format(THUMBNAIL + "Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", index);
                case RewardItemType.TshirtBack: return string.Format(THUMBNAIL + "Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", index);
                case RewardItemType.Arm: return string.Format(THUMBNAIL + "Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", index);
                case RewardItemType.PantsFront: return string.Format(THUMBNAIL + "Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", index);
                case RewardItemType.PantsBack: return string.Format(THUMBNAIL + "Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", index);
                case RewardItemType.Boat: return string.Format(THUMBNAIL + "Sponsor/Sponsor_Boat/SYSAFEN_sponsor_boat_thum{0}", index);
                case RewardItemType.Uniform: return string.Format(THUMBNAIL + "Sponsor/Sponsor_uniform/SYSAFEN_sponsor_uniform_thum{0}", index);
                // Same path as LoadBadgeTexture and LoadBadge below, so a badge reward and a badge
                // shown elsewhere use the same image.
                case RewardItemType.Badge: return string.Format(THUMBNAIL + "Badge/SYSAFEN_mag_badge{0}_icon", index);
                // Aquarium slot previews sit outside the THUMBNAIL folder.
                case RewardItemType.AquariumSlot: return string.Format("Texture/UI/Aqua/AquariumList/SYSAFEN_aqua_preview_{0}", index);
                default: return THUMBNAIL + "Etc/SYSAFEN_none_thum";
            }
        }

        public static Sprite LoadThumbnailCapsule(int index)
        {
            // Same path as the capsule cases of RewardThumbnailPath, loaded as a Sprite.
            return Resources.Load<Sprite>(string.Format(THUMBNAIL + "Capsule/SYSAFEN_item_capsule_thum{0}", index));
        }

        public static Texture LoadBadgeTexture(int index)
        {
            return Resources.Load<Texture>(string.Format(THUMBNAIL + "Badge/SYSAFEN_mag_badge{0}_icon", index));
        }

        public static Sprite LoadBadge(int index)
        {
            return Resources.Load<Sprite>(string.Format(THUMBNAIL + "Badge/SYSAFEN_mag_badge{0}_icon", index));
        }

        /// <summary>A country's flag by its code (BF_DeviceLocale.GetCountry).</summary>
        public static Texture LoadFlagTexture(string country)
        {
            // The country code becomes the file name as it is, so a code with no matching flag
            // asset loads null.
            return Resources.Load<Texture>(string.Format(THUMBNAIL + "Flag/{0}", country));
        }

        /// <summary>The tournament mark of a world (10000, 20000 …).</summary>
        public static Texture LoadTournamentMark(int worldIndex)
        {
            // Integer division turns the world id into the mark number: 20000 gives mark2, 25000
            // also gives mark2, and any id below 10000 gives mark0.
            return Resources.Load<Texture>(string.Format("Texture/UI/Tournament/SYSAFEN_tournament_mark{0}", worldIndex / 10000));
        }

        public static Sprite LoadThumbnailGold()
        {
            // Same asset as the Gold case of RewardThumbnailPath, loaded as a Sprite.
            return Resources.Load<Sprite>("Texture/UI/Common/SYSAFEN_upmenu_gold_img02");
        }

        public static Sprite LoadThumbnailDiamond()
        {
            // Same asset as the Diamond case of RewardThumbnailPath, loaded as a Sprite.
            return Resources.Load<Sprite>("Texture/UI/Common/SYSAFEN_upmenu_dia_img02");
        }

        public static Sprite LoadLureThumbnail(int index)
        {
            // Same path as the Lure case of RewardThumbnailPath.
            return Resources.Load<Sprite>(string.Format(THUMBNAIL + "Lure/SYSAFEN_item_lure_thum{0}", index));
        }

        public static Sprite LoadLineThumbnail(int index)
        {
            // Same path as the Line case of RewardThumbnailPath, including the capital L in the
            // file name, which has to match the asset name.
            return Resources.Load<Sprite>(string.Format(THUMBNAIL + "Line/SYSAFEN_item_Line_thum{0}", index));
        }
    }
}
