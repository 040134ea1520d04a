# Stand-in for Xamarin's resource step: "stage" copies Resources/ with lower-case file names for aapt; "cs" turns aapt's R.java into the C# Resource class.
import os, re, shutil, sys

KINDS = dict(attr='Attribute', id='Id', layout='Layout', string='String', color='Color', drawable='Drawable', style='Style', menu='Menu',
             mipmap='Mipmap', array='Array', dimen='Dimension', anim='Animation', xml='Xml', raw='Raw', bool='Boolean', integer='Integer')


def files(res):
    for d, _, fs in os.walk(res):
        rel = os.path.relpath(d, res)
        if rel != '.':
            for f in sorted(fs):
                yield rel, f


def stage(res, out):
    shutil.rmtree(out, ignore_errors=True)
    for rel, f in files(res):
        os.makedirs(os.path.join(out, rel), exist_ok=True)
        shutil.copyfile(os.path.join(res, rel, f), os.path.join(out, rel, f if rel.startswith('values') else f.lower()))


def cs(res, gen, ns, out):
    names = {}
    for rel, f in files(res):
        if not rel.startswith('values'):
            names.setdefault((rel.split('-')[0], f.split('.')[0].lower()), set()).add(f.split('.')[0])
    rjava = next(os.path.join(d, 'R.java') for d, _, fs in os.walk(gen) if 'R.java' in fs)
    lines, kind = [], None
    for line in open(rjava):
        m = re.search(r'static final class (\w+)', line)
        if m:
            if lines and kind: lines.append('        }')
            kind = KINDS.get(m.group(1))
            if kind: lines.append('        public partial class %s\n        {' % kind)
            continue
        m = re.search(r'static final int (\w+)=(0x[0-9a-f]+);', line)
        if m and kind:
            key = ([k for k, v in KINDS.items() if v == kind][0], m.group(1))
            for n in sorted(names.get(key, {m.group(1)})):
                lines.append('            public const int %s = %s;' % (n, m.group(2)))
    if kind: lines.append('        }')
    text = 'namespace %s\n{\n    public partial class Resource\n    {\n%s\n    }\n}\n' % (ns, '\n'.join(lines))
    open(out, 'w').write(text)


if __name__ == '__main__':
    stage(*sys.argv[2:4]) if sys.argv[1] == 'stage' else cs(*sys.argv[2:6])
