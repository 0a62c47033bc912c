//===========================================================================================
// Example host of the pop-art plug-in: it does the host's part and no more. It takes a filter
// from the plug-in's registry (or makes a plug-in filter the registry does not hold), applies it
// to a picture and saves the result.
//   PopArtHost <effect> <input image> <output png>
// effect: an EffectType member name or number, or the name of a filter class of the plug-in.
//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using FotoviewLibrary;
using PopArtLibrary;

namespace PopArtHost
{
	static partial class Program
	{
		//===========================================================================================
		[STAThread]
		static int Main(string[] args)
		{
			int result = -1;
			Tools(args, ref result);
			if (result >= 0) return result;
			if (args.Length != 3)
			{
				Console.Error.WriteLine("PopArtHost <effect> <input image> <output png>");
				Console.Error.WriteLine("  effect: an EffectType name or number, or the name of a filter class of the plug-in");
				return 2;
			}
			IFilter filter = GetFilter(new FilterCollection(), args[0]);
			if (filter == null)
			{
				Console.Error.WriteLine("No filter: " + args[0]);
				return 1;
			}
			Bitmap srcImg = MyImage.FromFile(args[1]);
			if (srcImg == null)
			{
				Console.Error.WriteLine("Cannot read: " + args[1]);
				return 1;
			}
			// The polaroid slideshows hang the pictures of a folder: the input picture's folder.
			if (filter is Polaroid) ((Polaroid)filter).Path = Path.GetDirectoryName(Path.GetFullPath(args[1]));
			Bitmap dstImg = filter.Apply(srcImg);
			dstImg.Save(args[2], ImageFormat.Png);
			return 0;
		}
		//===========================================================================================
		/// <summary>
		/// The tools a host applies at a point (another file of this program); they set result
		/// when the arguments are theirs.
		/// </summary>
		static partial void Tools(string[] args, ref int result);
		//===========================================================================================
		/// <summary>
		/// The registry's filter of an EffectType name or number, else a new filter of the
		/// plug-in class of that name.
		/// </summary>
		static IFilter GetFilter(IFilterCollection filters, string effect)
		{
			int code;
			if (int.TryParse(effect, out code)) return filters.GetFilter((EffectType)code);
			if (Enum.GetNames(typeof(EffectType)).Contains(effect))
			{
				IFilter filter = filters.GetFilter((EffectType)Enum.Parse(typeof(EffectType), effect));
				if (filter != null) return filter;
			}
			Type type = typeof(FilterCollection).Assembly.GetTypes().FirstOrDefault(t => t.Name == effect && typeof(IFilter).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
			return type == null ? null : (IFilter)Activator.CreateInstance(type);
		}
	}
}
