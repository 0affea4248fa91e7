/*
 * Loads the receipt pictures from resources embedded in the assembly, with one read-only property
 * per picture. Each property passes its own name to Load, which adds ".png" and opens the stream
 * with that exact resource name. Every read of a property builds a new Bitmap from a fresh stream,
 * and nothing is cached, so reading the same picture twice gives two separate objects.
 */
using System.Drawing;

namespace WinPrinting.Properties
{
    /// <summary>
    /// The receipt pictures, embedded as PNG files of the same name. The art is not part of the
    /// sources: each file is a blank placeholder of the size the receipt draws it at.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The resource name is used exactly as given, with no namespace prefix, so the embedded
        /// file must carry the property's name plus ".png", for example "KS.png" for KS.
        /// </summary>
        static Bitmap Load(string name) =>
            new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream(name + ".png"));

        /// <summary>
        /// nameof keeps each resource name equal to its property name, so renaming a property also
        /// changes the file it looks for. Every picture below follows this pattern and has no other
        /// mapping.
        /// </summary>
        internal static Bitmap logo => Load(nameof(logo));
        internal static Bitmap banana => Load(nameof(banana));
        internal static Bitmap apple => Load(nameof(apple));
        internal static Bitmap lemon => Load(nameof(lemon));
        internal static Bitmap mango => Load(nameof(mango));
        internal static Bitmap guava => Load(nameof(guava));
        internal static Bitmap orange => Load(nameof(orange));
        internal static Bitmap pineapple => Load(nameof(pineapple));
        internal static Bitmap tomato => Load(nameof(tomato));
        internal static Bitmap chilli => Load(nameof(chilli));
        internal static Bitmap lichi => Load(nameof(lichi));
        internal static Bitmap umbrella => Load(nameof(umbrella));
        internal static Bitmap football => Load(nameof(football));
        internal static Bitmap sun => Load(nameof(sun));
        internal static Bitmap diya => Load(nameof(diya));
        internal static Bitmap cow => Load(nameof(cow));
        internal static Bitmap rose => Load(nameof(rose));
        internal static Bitmap lolipop => Load(nameof(lolipop));
        internal static Bitmap gada => Load(nameof(gada));
        internal static Bitmap jug => Load(nameof(jug));
        internal static Bitmap butterfly => Load(nameof(butterfly));
        internal static Bitmap pigeon => Load(nameof(pigeon));
        internal static Bitmap rabbit => Load(nameof(rabbit));
        internal static Bitmap KS => Load(nameof(KS));
        internal static Bitmap KH => Load(nameof(KH));
        internal static Bitmap KD => Load(nameof(KD));
        internal static Bitmap KC => Load(nameof(KC));
        internal static Bitmap QS => Load(nameof(QS));
        internal static Bitmap QH => Load(nameof(QH));
        internal static Bitmap QD => Load(nameof(QD));
        internal static Bitmap QC => Load(nameof(QC));
        internal static Bitmap JS => Load(nameof(JS));
        internal static Bitmap JH => Load(nameof(JH));
        internal static Bitmap JD => Load(nameof(JD));
        internal static Bitmap JC => Load(nameof(JC));
    }
}
