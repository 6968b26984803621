// Runs the CKEditor 5 classic editor of IxlaLix.Markdown.CKEditor; the editor's data is Markdown.
// lib/ckeditor5 is copied from the npm package ckeditor5 by the build.
import { ClassicEditor, Essentials, Paragraph, Heading, Bold, Italic, Link, List, BlockQuote, Markdown } from './lib/ckeditor5/ckeditor5.js';

export async function create(element, markdown, dotNetReference) {
    const editor = await ClassicEditor.create({
        attachTo: element,
        licenseKey: 'GPL',
        plugins: [Essentials, Paragraph, Heading, Bold, Italic, Link, List, BlockQuote, Markdown],
        toolbar: ['heading', '|', 'bold', 'italic', 'link', 'bulletedList', 'numberedList', 'blockQuote', '|', 'undo', 'redo'],
        initialData: markdown
    });
    editor.model.document.on('change:data', () => dotNetReference.invokeMethodAsync('OnEditorChanged', editor.getData()));
    return editor;
}
